/*
 * Places a list of raw images onto pages and builds the byte fragments that draw them. Parse
 * resumes at tf.curImage and decodes each entry with System.Drawing, stepping through TIFF frames
 * one at a time. It scales each image, re-encodes it as JPEG when asked, registers it with
 * Pictures and appends a placement sequence to toStream while moving pp.curx and pp.cury. It
 * returns 1 when the page is full and 2 when every image is placed, so callers call it again on a
 * new page while it returns 1. The other members scan RTF bytes and build text, underline,
 * background, image and table-border fragments, and they read and prune the list fields of
 * TextFormat.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SautinSoft.PdfVision;

namespace cyvera
{
    /// <summary>
    /// Holds the output buffer that Parse fills and the table whose current row MakeTable draws;
    /// every other piece of state lives in the TextFormat and PageProperties objects passed in.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// Parse clears this buffer at the start of each call and appends one placement sequence
        /// per image, so a caller must read it before the next call to Parse.
        /// </summary>
        public ByteClass toStream;
        /// <summary>
        /// MakeTable reads currentRow, arTrow and GetCell from this table, so it must be set before
        /// MakeTable is called.
        /// </summary>
        public Table CurrentTable;
        public Table TableList;
        public Parser()
        {
            toStream = new ByteClass();
        }

        /// <summary>
        /// Scans forward for backslash control words and returns one byte per cellx that follows
        /// the first trowd: 1 if a clvmrg came after the previous cellx, otherwise 0. For example,
        /// "\trowd \cellx100 \clvmrg\cellx200 \trowd" yields [0, 1] and stops at the second trowd.
        /// The scan also stops at a par when nothing has been collected, or at the end of the data.
        /// </summary>
        public ArrayList ScanBellow(byte[] rtfByte, int pos)
        {
            ArrayList textBound = new ArrayList();
            int left = 0;
            byte delete = 0;
            for (; pos < rtfByte.Length - 5; pos++)
            {
                if (rtfByte[pos] == (byte)0x5c)
                {
                    // A control word only matches when IsDelim accepts the byte after its last
                    // letter, so a longer word that merely starts with the same letters is not
                    // taken for it.
                    if (rtfByte[pos + 1] == (byte)'t' && rtfByte[pos + 2] == (byte)'r' && rtfByte[pos + 3] == (byte)'o' && rtfByte[pos + 4] == (byte)'w' && rtfByte[pos + 5] == (byte)'d' && IsDelim(rtfByte[pos + 6]))
                    {
                        // A second trowd ends the first row, so the scan returns only that row's
                        // cells.
                        if (left == 1)
                            return textBound;
                        if (left == 0)
                            left = 1;
                        // Skips the rest of the word's letters; the loop's own increment then
                        // steps past the last one.
                        pos += 5;
                    }
                    if (rtfByte[pos + 1] == (byte)'i' && rtfByte[pos + 2] == (byte)'n' && rtfByte[pos + 3] == (byte)'t' && rtfByte[pos + 4] == (byte)'b' && rtfByte[pos + 5] == (byte)'l' && IsDelim(rtfByte[pos + 6]))
                    {
                        if (left == 0)
                        {
                            left = 1;
                        }
                        if (left == 1)
                        {
                            return textBound;
                        }
                        pos += 5;
                    }

                    // The merge flag is only recorded once a row has started, and it stays pending
                    // until the next cellx uses it.
                    if (rtfByte[pos + 1] == (byte)'c' && rtfByte[pos + 2] == (byte)'l' && rtfByte[pos + 3] == (byte)'v' && rtfByte[pos + 4] == (byte)'m' && rtfByte[pos + 5] == (byte)'r' && rtfByte[pos + 6] == (byte)'g' && IsDelim(rtfByte[pos + 7]))
                    {
                        if (left == 1)
                            delete = 1;
                        pos += 6;
                    }
                    // Storing the pending flag and then resetting it makes each clvmrg apply to
                    // exactly one cell.
                    if (rtfByte[pos + 1] == (byte)'c' && rtfByte[pos + 2] == (byte)'e' && rtfByte[pos + 3] == (byte)'l' && rtfByte[pos + 4] == (byte)'l' && rtfByte[pos + 5] == (byte)'x' && IsDelim(rtfByte[pos + 6]))
                    {
                        if (left == 1)
                        {
                            textBound.Add(delete);
                            delete = 0;
                        }
                        pos += 5;
                    }
                    // A par seen before any cell ends the scan with an empty list; a par seen
                    // after cells have been collected is skipped.
                    if (rtfByte[pos + 1] == (byte)'p' && rtfByte[pos + 2] == (byte)'a' && rtfByte[pos + 3] == (byte)'r' && IsDelim(rtfByte[pos + 4]))
                    {
                        if (textBound.Count == 0)
                            return textBound;
                        pos += 3;
                    }
                }
            }
            return textBound;
        }

        /// <summary>
        /// Returns the advance width of one byte in the current font: a table value times the
        /// current font size, divided by 1000. For example, a table width of 600 at size 12 gives
        /// 7.2. The value 760 is kept when no branch is taken.
        /// </summary>
        float CharWidth(byte ch, TextFormat tf)
        {
            ByteClass font = tf.fontNamePdf;
            int width = 760;
            FontWidth fw = new FontWidth();
            // The name checks run in the order written, and the first fragment found in
            // fontNamePdf chooses the width table.
            if (font.IndexOf("") != -1)
                width = fw.courierBoldObliqueWidthsTab((char)ch);
            else if (font.IndexOf(EncodedText.ax("QwBvAHUAcgBpAGUAcgAtAEIAbwBsAGQA")) != -1)
                width = fw.courierBoldWidthsTab((char)ch);
            else if (font.IndexOf(EncodedText.ax("QwBvAHUAcgBpAGUAcgAtAE8AYgBsAGkAcQB1AGUA")) != -1)
                width = fw.courierObliqueWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.courierWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.helveticaBoldObliqueWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.helveticaBoldWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.helveticaObliqueWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.helveticaWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.symbolWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.timesBoldItalicWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.timesBoldWidthsTab((char)ch);
            else if (font.IndexOf(EncodedText.ax("VABpAG0AZQBzAC0ASQB0AGEAbABpAGMA")) != -1)
                width = fw.timesItalicWidthsTab((char)ch);
            else if (font.IndexOf(EncodedText.ax("VABpAG0AZQBzAC0AUgBvAG0AYQBuAA==")) != -1)
                width = fw.timesRomanWidthsTab((char)ch);
            else if (font.IndexOf("") != -1)
                width = fw.zapfDingbatsWidthsTab((char)ch);

            float fs = 0;
            // arFs works as a stack whose last entry is the size currently in force; if it is
            // empty, the index is -1 and the lookup throws.
            fs = width * ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / 1000f;
            return fs;
        }

        /// <summary>
        /// Builds a fragment that places text at pp.curx and at a y worked out from the line
        /// metrics. Here y = cury - maxHeightLine - maxUpAdd + iadd, where iadd is the last arUpDn
        /// entry plus font size / super-sub divisor. For example, with cury 700, line height 12,
        /// up-add 0, no arUpDn, size 12 and divisor 3, iadd = 4 and y = 692.
        /// </summary>
        ByteClass MakePdfTextBegin(XRef xref, Fonts fontpdf, Colors colortab, TextFormat tf, PageProperties pp)
        {
            ByteClass tmp = new ByteClass();

            tmp.Add(EncodedText.ax("KQBUAGoAIAANAA=="));

            tmp.Add(EncodedText.ax("MQAgADAAIAAwACAAMQAgAA=="));
            tmp.Add(pp.curx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IAA="));
            int iadd = 0;
            if (tf.arUpDn.Count > 0)
                iadd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
            // A divisor of 1 means ordinary text; any other value raises the baseline by
            // size/divisor in integer division, so size 10 with divisor 3 adds 3.
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1)
                iadd += ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / ((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item;
            tmp.Add((pp.cury - tf.maxHeightLine - tf.maxUpAdd + iadd).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IABUAG0ADQAoAA=="));
            return tmp;
        }
        /// <summary>
        /// Does the same as MakePdfTextBegin, but first emits any finished underlines
        /// (MakePdfUnderLines also removes them from arUline), then the text colour, the font
        /// number from GetFontByNum and the font size. Here the arUpDn offset is used only when
        /// that list holds more than one entry.
        /// </summary>
        ByteClass MakePdfTextMid(XRef xref, Fonts fontpdf, Colors colortab, TextFormat tf, PageProperties pp)
        {
            ByteClass tmp = new ByteClass();
            tmp.Add(MakePdfUnderLines(tf, pp));

            tmp.Add(colortab.GetColorByNum(tf));
            tmp.Add(EncodedText.ax("IAByAGcADQA="));
            tmp.Add(EncodedText.ax("LwBGAA=="));
            tmp.Add(((FontOne)fontpdf.GetFontByNum(xref, tf)).npdf.ToString());
            tmp.Add(EncodedText.ax("IAA="));
            // While super or subscript is active, the size is divided by 1.6, so 12 is written as
            // 7.50; otherwise the size is written unchanged.
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1)
                tmp.Add((((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / (float)1.6).ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
            else
                tmp.Add(((PosStruct)tf.arFs[tf.arFs.Count - 1]).item.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IABUAGYADQA="));
            tmp.Add(EncodedText.ax("MQAgADAAIAAwACAAMQAgAA=="));
            tmp.Add(pp.curx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IAA="));
            int iadd = 0;
            if (tf.arUpDn.Count > 1)
                iadd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1)
                iadd += ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / ((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item;
            tmp.Add((pp.cury - tf.maxHeightLine - tf.maxUpAdd + iadd).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IABUAG0ADQAoAA=="));
            return tmp;
        }
        /// <summary>
        /// Returns one fixed fragment whatever the arguments are.
        /// </summary>
        ByteClass MakePdfTextEnd(Colors ct, PageProperties pp, TextFormat tf)
        {
            ByteClass bc = new ByteClass();
            bc.Add(EncodedText.ax("KQAgAFQAagANAA=="));
            return bc;
        }

        /// <summary>
        /// Accepts the bytes that may end a control-word name: space, braces, backslash, CR, LF,
        /// NUL and digits. Digits count so that a numeric parameter, as in cellx100, ends the word.
        /// </summary>
        bool IsDelim(byte rtfByte)
        {
            if (rtfByte == (byte)' ' || rtfByte == (byte)'{' || rtfByte == (byte)'}' || rtfByte == (byte)'\\' || rtfByte == 0x0D || rtfByte == (byte)0x0A || rtfByte == 0 || (rtfByte >= (byte)'0' && rtfByte <= (byte)'9'))
                return true;
            return false;
        }

        enum SegmentKind
        {
            Width, SuperSubScript, FontRun, TextClose, Delimiter, FontName
        }
        /// <summary>
        /// Copies one control word, with its parameter, into a zeroed 25-byte buffer. Copying stops
        /// at a brace, backslash, CR or LF after the first two bytes, after a space (the space is
        /// included), after four bytes for the \'hh form, or when 24 bytes are filled. For "\b0
        /// text" it returns "\b0 " and leaves the position on the space.
        /// </summary>
        byte[] GetKeyWordAndParam(byte[] _rtfByte, ref int _posRtfData, TextFormat tf)
        {
            int bt = 25; // max backtag
            byte[] re = new byte[bt]; // rez 
            bool dobr = false;
            int i1 = 0;

            for (i1 = 0; _posRtfData < _rtfByte.Length; i1++, _posRtfData++)
            {
                // The i1 > 1 guard lets the first two bytes be anything, so the leading backslash
                // and an escaped symbol right after it are always copied.
                if (re[1] == '\'' && i1 == 4 || i1 > 1 && (_rtfByte[_posRtfData] == '{' || _rtfByte[_posRtfData] == '}' || _rtfByte[_posRtfData] == '\\' || _rtfByte[_posRtfData] == 0x0A || _rtfByte[_posRtfData] == 0x0D || i1 >= bt - 1) || dobr)
                    break;
                re[i1] = _rtfByte[_posRtfData];
                if (_rtfByte[_posRtfData] == ' ' && i1 > 1)
                    dobr = true;
                // An escaped brace or backslash is a complete two-byte word and ends the copy at
                // once.
                if (i1 == 1 && (_rtfByte[_posRtfData] == '{' || _rtfByte[_posRtfData] == '}' || _rtfByte[_posRtfData] == '\\'))
                    break;
            }
            // Steps back one byte because the caller's loop increments the position again.
            _posRtfData--;
            return re;
        }

        /// <summary>
        /// Wrapper that reads hex digits from a copy of the position, so the caller's index does
        /// not move.
        /// </summary>
        public int ReadHex(byte[] _rtfByte, int PosStringRtf, int kolChar)
        {
            int iadd = PosStringRtf;
            iadd = ReadHex(_rtfByte, ref iadd, kolChar);
            return iadd;
        }

        /// <summary>
        /// Reads up to kolChar hex digits of either case and returns their value, or -1 if the
        /// first byte is not a hex digit. Reading stops early at a non-hex byte, and because the
        /// loop is a do-while, at least one digit is always read. For example, "4f" with kolChar 2
        /// gives 79 and moves the position forward by one.
        /// </summary>
        public int ReadHex(byte[] _rtfByte, ref int PosStringRtf, int kolChar)
        {
            int iadd = 0;
            int ch = 0;

            if (_rtfByte[PosStringRtf + iadd] < '0' || _rtfByte[PosStringRtf + iadd] > '9')
                if (_rtfByte[PosStringRtf + iadd] < 'a' || _rtfByte[PosStringRtf + iadd] > 'f')
                    if (_rtfByte[PosStringRtf + iadd] < 'A' || _rtfByte[PosStringRtf + iadd] > 'F')
                        return -1;
            do
            {
                if ((_rtfByte[PosStringRtf + iadd] >= '0' && _rtfByte[PosStringRtf + iadd] <= '9') || (_rtfByte[PosStringRtf + iadd] >= 'a' && _rtfByte[PosStringRtf + iadd] <= 'f') || (_rtfByte[PosStringRtf + iadd] >= 'A' && _rtfByte[PosStringRtf + iadd] <= 'F'))
                {
                    kolChar--;
                    ch *= 16;
                    if (_rtfByte[PosStringRtf + iadd] >= '0' && _rtfByte[PosStringRtf + iadd] <= '9')
                        ch += _rtfByte[PosStringRtf + iadd] - '0';
                    else if (_rtfByte[PosStringRtf + iadd] >= 'A' && _rtfByte[PosStringRtf + iadd] <= 'F')
                        ch += 10 + _rtfByte[PosStringRtf + iadd] - 'A';
                    else
                        ch += 10 + _rtfByte[PosStringRtf + iadd] - 'a';
                    iadd++;
                }
                else
                    break;
            } while (kolChar >= 1);
            // Leaves the position on the last digit consumed, not after it, to match the caller's
            // increment.
            PosStringRtf = (int)(PosStringRtf + (iadd - 1));
            return ch;
        }
        /// <summary>
        /// Wrapper that parses a decimal number without moving the caller's index.
        /// </summary>
        public int ReadInt(byte[] _rtfByte, int PosStringRtf)
        {
            int iadd = PosStringRtf;
            iadd = ReadInt(_rtfByte, ref iadd);
            return iadd;
        }
        /// <summary>
        /// Parses an unsigned run of decimal digits with no length limit and returns -1 if the
        /// first byte is not a digit. For example, "123x" gives 123, and the position ends on the
        /// "3".
        /// </summary>
        public int ReadInt(byte[] _rtfByte, ref int PosStringRtf)
        {
            int iadd = 0;
            int ch = 0;

            if (_rtfByte[PosStringRtf + iadd] < '0' || _rtfByte[PosStringRtf + iadd] > '9')
                return -1;
            while (true)
            {
                if (_rtfByte[PosStringRtf + iadd] >= '0' && _rtfByte[PosStringRtf + iadd] <= '9')
                {
                    ch *= 10;
                    ch += _rtfByte[PosStringRtf + iadd] - '0';
                    iadd++;
                }
                else
                    break;
            }
            PosStringRtf = (int)(PosStringRtf + (iadd - 1));
            return ch;
        }

        /// <summary>
        /// Given the index of an opening brace, returns the index of its matching close brace.
        /// Braces with a backslash right before them are not counted. For "{a{b}c}" starting at 0
        /// it returns 6; if the group never closes, it returns the data length.
        /// </summary>
        int DeleteTag(byte[] _rtfByte, int i1)
        {
            int lev = 1;
            int rev = 0;
            int i2 = i1;
            while (lev != rev && i2 < _rtfByte.Length)
            {
                i2++;
                if (i2 > _rtfByte.Length - 1)
                    break;
                if (_rtfByte[i2 - 1] != (byte)'\\' && _rtfByte[i2] == (byte)'}')
                    rev++;
                if (_rtfByte[i2 - 1] != (byte)'\\' && _rtfByte[i2] == (byte)'{')
                    lev++;
            }

            return i2;
        }

        /// <summary>
        /// Type 1 adds an open underline entry directly. Any other type first walks arUline
        /// backwards: each entry whose epos is at or before content is promoted from 1 to 3 if it
        /// is open, or removed otherwise. Only then is the new entry appended, so the list never
        /// holds a stale closed entry next to the new one.
        /// </summary>
        void AddToContent(int typeContent, int content, float posr, TextFormat tf)
        {
            if (typeContent == 1) // 1 - UpperLine curunder 1000
            {
                tf.arUline.Add(new PosStruct(posr, content, (int)typeContent));
                return;
            }
            for (int i1 = tf.arUline.Count - 1; i1 >= 0; i1--) // 3 - AllUnderNow   2000
                if (((PosStruct)tf.arUline[i1]).epos <= content)
                    if (((PosStruct)tf.arUline[i1]).item == 1)
                        ((PosStruct)tf.arUline[i1]).item = 3;
                    else
                        tf.arUline.RemoveAt(i1);
            tf.arUline.Add(new PosStruct(posr, content, (int)typeContent));
        }
        /// <summary>
        /// Moves the start of every still-open underline (item 1) to the current x, so the segment
        /// drawn later begins where the text now is.
        /// </summary>
        void addCurXinUnderLine(TextFormat tf, PageProperties pp)
        {
            for (int i1 = tf.arUline.Count - 1; i1 >= 0; i1--)
                if (((PosStruct)tf.arUline[i1]).item == 1)
                    ((PosStruct)tf.arUline[i1]).bpos = pp.curx;
        }
        /// <summary>
        /// Searches arColorBk from the end down to index 1 for the first entry whose posClose lies
        /// beyond tf.posRtf, and returns 0 when none does. With posClose values [-, 50, 200],
        /// posRtf 100 gives 2 and posRtf 300 gives 0.
        /// </summary>
        int GetColorNumberForCurrentPos(TextFormat tf)
        {
            int i1;
            for (i1 = tf.arColorBk.Count - 1; i1 >= 1; i1--)
                if (((ColorBkStruct)tf.arColorBk[i1]).posClose > tf.posRtf)
                    break;
            return i1;
        }
        /// <summary>
        /// Same search as GetColorNumberForCurrentPos, run over arColorBk2 to find the shading
        /// entry that covers the current position.
        /// </summary>
        int GetShadingNumberForCurrentPos(TextFormat tf)
        {
            int i1;
            for (i1 = tf.arColorBk2.Count - 1; i1 >= 1; i1--)
                if (((ColorBkStruct)tf.arColorBk2[i1]).posClose > tf.posRtf)
                    break;
            return i1;
        }
        /// <summary>
        /// Works on the last ImgStruct only. Its buffer holds hex text, which is turned into bytes,
        /// decoded to read width and height, then replaced by a JPEG encoding followed by an
        /// encoded suffix. Returns false and changes nothing when the list is empty.
        /// </summary>
        bool SetImageSize(ArrayList image)
        {
            if (image.Count > 0)
            {
                int ii = image.Count - 1;
                ByteClass temp = new ByteClass();
                int i1;
                for (i1 = 0; i1 < ((ImgStruct)image[ii]).image.len; i1 += 2)
                    temp.Add((byte)ReadHex(((ImgStruct)image[ii]).image.b, i1, 2));
                temp.Add(EncodedText.ax("DQA="));
                MemoryStream mstream = new MemoryStream(temp.b);
                System.Drawing.Image im = System.Drawing.Image.FromStream(mstream);
                ((ImgStruct)image[ii]).width = im.Width;
                ((ImgStruct)image[ii]).height = im.Height;
                MemoryStream MStream = new MemoryStream();
                im.Save(MStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                System.Byte[] byteImage = MStream.GetBuffer();

                ((ImgStruct)image[ii]).image.Clear();
                for (int i = 0; i < byteImage.Length; i++)
                    ((ImgStruct)image[ii]).image.Add(byteImage[i]);

                mstream.Close();
                MStream.Close();
                ((ImgStruct)image[ii]).image.Add(EncodedText.ax("DQA="));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Emits placement fragments for all pending images in arImage, newest first, and empties
        /// the list. Since each pass removes entry i and i counts down, entry i is always the last
        /// one, which is the entry SetImageSize converts. tf.posRtf is decremented even when there
        /// are no images.
        /// </summary>
        ByteClass SetImage(XRef xref, Pictures pts, TextFormat tf, int nPageImg)
        {
            ByteClass im = new ByteClass();
            if (tf.arImage.Count > 0)
            {
                im.Add(EncodedText.ax("RQBUAA0A"));
                for (int i = tf.arImage.Count - 1; i >= 0; i--)
                {
                    SetImageSize(tf.arImage);
                    // The index written a few lines below is ImgTable.Count - 1, which refers to
                    // the picture registered here.
                    pts.AddPicture(xref, ((ImgStruct)tf.arImage[i]).image, ((ImgStruct)tf.arImage[i]).width, ((ImgStruct)tf.arImage[i]).height, nPageImg);
                    im.Add(EncodedText.ax("cQANAA=="));
                    im.Add(((ImgStruct)tf.arImage[i]).dposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                    im.Add(EncodedText.ax("IAAwACAAMAAgAA=="));
                    im.Add(((ImgStruct)tf.arImage[i]).dposy.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                    im.Add(" ");
                    im.Add(((ImgStruct)tf.arImage[i]).bposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                    im.Add(" ");
                    // y = bposy + 3 - 1.29 * h, where h = maxHeightLine * lineSpacing when
                    // lineSpacing is positive, and maxHeightLine - lineSpacing otherwise. With
                    // bposy 500, height 12 and spacing 0, y = 487.52.
                    im.Add((((ImgStruct)tf.arImage[i]).bposy + 3 - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeightLine * (0 + tf.lineSpacing) : tf.maxHeightLine - tf.lineSpacing)).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                    im.Add(EncodedText.ax("IABjAG0ADQAvAEkA"));
                    im.Add((pts.ImgTable.Count - 1).ToString());
                    im.Add(EncodedText.ax("IABEAG8ADQBRAA0A"));
                    tf.arImage.RemoveAt(i);
                }
                im.Add(EncodedText.ax("QgBUAA0A"));
            }
            tf.posRtf--;
            return im;
        }

        /// <summary>
        /// Emits filled background rectangles from three lists, then prunes them. arColorBkWidth is
        /// drawn first and uses shading. arColorBk2 and arColorBk follow, from index 1 up, and only
        /// when colour-table entry 0 is black. If anything was drawn, the caller's ffcur buffer is
        /// appended and then cleared.
        /// </summary>
        ByteClass MakePdfWhiteWidth(TextFormat tf, PageProperties pp, Colors color, ByteClass ffcur)
        {
            ByteClass tmp = new ByteClass();
            int i1 = tf.arColorBkWidth.Count - 1;
            bool bclose = false;
            if (tf.arColorBkWidth.Count >= 1)
                for (; i1 >= 0; i1--)
                    if (((ColorBkStruct)tf.arColorBkWidth[i1]).bposx != 0)
                    {
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBkWidth[i1]).color, ((ColorBkStruct)tf.arColorBkWidth[i1]).shading));
                        tmp.Add(EncodedText.ax("IAByAGcAIAA="));
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBkWidth[i1]).color, ((ColorBkStruct)tf.arColorBkWidth[i1]).shading));
                        tmp.Add(EncodedText.ax("IABSAEcADQA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBkWidth[i1]).bposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBkWidth[i1]).bposy.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBkWidth[i1]).dposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        // A dposy of 0 means the box is still open: its height reaches from bposy
                        // to the current y and the entry is kept. A closed box uses its own dposy
                        // and is removed after drawing.
                        if (((ColorBkStruct)tf.arColorBkWidth[i1]).dposy == 0)
                            tmp.Add((pp.cury - ((ColorBkStruct)tf.arColorBkWidth[i1]).bposy).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        else
                        {
                            tmp.Add(((ColorBkStruct)tf.arColorBkWidth[i1]).dposy.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                            tf.arColorBkWidth.RemoveAt(i1);
                        }
                        tmp.Add(EncodedText.ax("IAByAGUAIABCACAADQA="));
                        bclose = true;
                    }
            i1 = tf.arColorBk2.Count - 1;
            bool bclose2 = false;
            if (tf.arColorBk2.Count > 1)
                for (; i1 >= 1; i1--)
                {
                    if (((ColorBkStruct)tf.arColorBk2[i1]).color != 0 && ((ColorOne)color.ColorTable[0]).r == 0 && ((ColorOne)color.ColorTable[0]).g == 0 && ((ColorOne)color.ColorTable[0]).b == 0 && ((ColorBkStruct)tf.arColorBk2[i1]).bposx != 0)
                    {

                        // Adjusts the box vertically by a fraction of its height: yj = 0.29 *
                        // -dposy. For dposy -20, yj is 5.8, y moves down by 0.638 and the height
                        // becomes -24.002.
                        float yj = 0f;
                        float k = 0 - ((ColorBkStruct)tf.arColorBk2[i1]).dposy;
                        yj += 0.29f * k;
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBk2[i1]).color));
                        tmp.Add(EncodedText.ax("IAByAGcAIAA="));
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBk2[i1]).color));
                        tmp.Add(EncodedText.ax("IABSAEcADQA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBk2[i1]).bposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add((((ColorBkStruct)tf.arColorBk2[i1]).bposy - yj * 0.11).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBk2[i1]).dposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add((((ColorBkStruct)tf.arColorBk2[i1]).dposy - yj * 0.69).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAByAGUAIABCACAADQA="));
                        bclose2 = true;
                    }
                    // Entries whose group has closed at or before posRtf are removed; the rest
                    // have their geometry zeroed so the next segment collects fresh bounds.
                    if (((ColorBkStruct)tf.arColorBk2[i1]).posClose <= tf.posRtf)
                        tf.arColorBk2.RemoveAt(i1);
                    else
                    {
                        ((ColorBkStruct)tf.arColorBk2[i1]).bposx = 0;
                        ((ColorBkStruct)tf.arColorBk2[i1]).bposy = 0;
                        ((ColorBkStruct)tf.arColorBk2[i1]).dposx = 0;
                        ((ColorBkStruct)tf.arColorBk2[i1]).dposy = 0;
                    }
                }
            i1 = tf.arColorBk.Count - 1;
            if (tf.arColorBk.Count > 1)
                for (; i1 >= 1; i1--)
                {
                    // Unlike the shading pass, this one also needs a non-zero dposx, so a
                    // background with no measured width is skipped but still pruned or reset.
                    if (((ColorBkStruct)tf.arColorBk[i1]).color != 0 && ((ColorBkStruct)tf.arColorBk[i1]).dposx != 0 && ((ColorOne)color.ColorTable[0]).r == 0 && ((ColorOne)color.ColorTable[0]).g == 0 && ((ColorOne)color.ColorTable[0]).b == 0 && ((ColorBkStruct)tf.arColorBk[i1]).bposx != 0)
                    {
                        float yj = 0f;
                        float k = 0 - ((ColorBkStruct)tf.arColorBk[i1]).dposy;
                        yj += 0.29f * k;
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBk[i1]).color));
                        tmp.Add(EncodedText.ax("IAByAGcAIAA="));
                        tmp.Add(color.GetColorByNum(((ColorBkStruct)tf.arColorBk[i1]).color));
                        tmp.Add(EncodedText.ax("IABSAEcADQA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBk[i1]).bposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add((((ColorBkStruct)tf.arColorBk[i1]).bposy - yj * 0.11).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add(((ColorBkStruct)tf.arColorBk[i1]).dposx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAA="));
                        tmp.Add((((ColorBkStruct)tf.arColorBk[i1]).dposy - yj * 0.69).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAByAGUAIABCACAADQA="));
                        bclose = true;
                    }
                    if (((ColorBkStruct)tf.arColorBk[i1]).posClose <= tf.posRtf)
                        tf.arColorBk.RemoveAt(i1);
                    else
                    {
                        ((ColorBkStruct)tf.arColorBk[i1]).bposx = 0;
                        ((ColorBkStruct)tf.arColorBk[i1]).bposy = 0;
                        ((ColorBkStruct)tf.arColorBk[i1]).dposx = 0;
                        ((ColorBkStruct)tf.arColorBk[i1]).dposy = 0;

                    }
                }
            // ffcur is appended only after the rectangles, so its contents are drawn on top of
            // them.
            if (bclose || bclose2)
            {
                tmp.Add(ffcur);
                ffcur.Clear();
            }
            return tmp;
        }


        /// <summary>
        /// Draws every finished underline (item 3) as a single segment and removes each one from
        /// arUline, including those too short to draw. A segment runs from bpos to curx, or to
        /// posEndWordPdf at line end, at y = cury - maxHeightLine - maxUpAdd + maxDnAdd - 2; with
        /// cury 700 and line height 12 that is 686.
        /// </summary>
        ByteClass MakePdfUnderLines(TextFormat tf, PageProperties pp)
        {
            ByteClass tmps = new ByteClass();
            for (int i1 = tf.arUline.Count - 1; i1 >= 0; i1--)
                if (((PosStruct)tf.arUline[i1]).item == 3)
                {
                    // A start that is not strictly left of the end would give a zero or backward
                    // line, so nothing is emitted for it.
                    if (!tf.endLine && ((PosStruct)tf.arUline[i1]).bpos < pp.curx || tf.endLine && ((PosStruct)tf.arUline[i1]).bpos < tf.posEndWordPdf)
                    {
                        tmps.Add(EncodedText.ax("RQBUAA0A"));
                        tmps.Add(EncodedText.ax("cQANAA=="));
                        tmps.Add(EncodedText.ax("MAAgAEcAIAAwAC4ANwAgAHcAIAAwACAASgAgAA=="));
                        tmps.Add(((PosStruct)tf.arUline[i1]).bpos.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmps.Add(EncodedText.ax("IAA="));
                        tmps.Add((pp.cury - tf.maxHeightLine - tf.maxUpAdd + tf.maxDnAdd - 2).ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmps.Add(EncodedText.ax("IABtACAA"));
                        if (tf.endLine)
                            tmps.Add(tf.posEndWordPdf.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        else
                            tmps.Add(pp.curx.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmps.Add(EncodedText.ax("IAA="));
                        tmps.Add((pp.cury - tf.maxHeightLine - tf.maxUpAdd + tf.maxDnAdd - 2).ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmps.Add(EncodedText.ax("IABsACAA"));
                        tmps.Add(EncodedText.ax("UwANAA=="));
                        tmps.Add(EncodedText.ax("UQANAA=="));
                        tmps.Add(EncodedText.ax("QgBUAA0A"));
                    }
                    tf.arUline.RemoveAt(i1);
                }
            return tmps;
        }

        /// <summary>
        /// Draws the borders of each cell in the current row. Border index 1 joins (x1,y1) to
        /// (x2,y1), 0 joins (x1,y1) to (x1,y2), 2 joins (x2,y1) to (x2,y2), and 3 joins (x2,y2) to
        /// (x1,y2). A colour of -1 means that border is not drawn. The stroke colour and width
        /// start at 0 and 0.5.
        /// </summary>
        ByteClass MakeTable(Colors color)
        {
            ByteClass tmp = new ByteClass();
            int i1 = CurrentTable.currentRow;
            int colori = 0;
            double wd = 0.5;
            tmp.Add(EncodedText.ax("RQBUAA0A"));
            tmp.Add(EncodedText.ax("cQANAA=="));
            tmp.Add(color.GetColorByNum(colori));
            tmp.Add(EncodedText.ax("IABSAEcAIAA="));
            tmp.Add(wd.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
            tmp.Add(EncodedText.ax("IAB3ACAAMQAgAEoAIAA="));
            for (int i2 = 0; i2 < ((ArrayList)CurrentTable.arTrow[CurrentTable.currentRow]).Count; i2++)
            {
                Cell c = CurrentTable.GetCell(i1, i2);
                if (c.color[1] != -1)
                {
                    // The colour and width are emitted again only when they differ from the last
                    // ones used, so a row of cells with the same border style sets the style once.
                    if (c.color[1] != colori || c.width[1] != wd)
                    {
                        colori = c.color[1];
                        wd = c.width[1];
                        tmp.Add(color.GetColorByNum(colori));
                        tmp.Add(EncodedText.ax("IABSAEcAIAA="));
                        tmp.Add(wd.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAB3ACAAMQAgAEoAIAA="));
                    }
                    tmp.Add(c.x1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bQAgAA=="));
                    tmp.Add(c.x2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bAAgAFMADQA="));
                }
                if (c.color[0] != -1)
                {
                    if (c.color[0] != colori || c.width[0] != wd)
                    {
                        colori = c.color[0];
                        wd = c.width[0];
                        tmp.Add(color.GetColorByNum(colori));
                        tmp.Add(EncodedText.ax("IABSAEcAIAA="));
                        tmp.Add(wd.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAB3ACAAMQAgAEoAIAA="));
                    }
                    tmp.Add(c.x1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bQAgAA=="));
                    tmp.Add(c.x1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bAAgAFMADQA="));
                }
                if (c.color[2] != -1)
                {
                    if (c.color[2] != colori || c.width[2] != wd)
                    {
                        colori = c.color[2];
                        wd = c.width[2];
                        tmp.Add(color.GetColorByNum(colori));
                        tmp.Add(EncodedText.ax("IABSAEcAIAA="));
                        tmp.Add(wd.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAB3ACAAMQAgAEoAIAA="));
                    }
                    tmp.Add(c.x2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bQAgAA=="));
                    tmp.Add(c.x2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bAAgAFMADQA="));
                }
                if (c.color[3] != -1)
                {
                    if (c.color[3] != colori || c.width[3] != wd)
                    {
                        colori = c.color[3];
                        wd = c.width[3];
                        tmp.Add(color.GetColorByNum(colori));
                        tmp.Add(EncodedText.ax("IABSAEcAIAA="));
                        tmp.Add(wd.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                        tmp.Add(EncodedText.ax("IAB3ACAAMQAgAEoAIAA="));
                    }
                    tmp.Add(c.x2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bQAgAA=="));
                    tmp.Add(c.x1.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(c.y2.ToString(EncodedText.ax("IwAuADAAMAA="), new CultureInfo("")));
                    tmp.Add(EncodedText.ax("IAA="));
                    tmp.Add(EncodedText.ax("bAAgAFMADQA="));
                }

            }
            tmp.Add(EncodedText.ax("UQANAA=="));
            tmp.Add(EncodedText.ax("QgBUAA0A"));
            return tmp;
        }

        /// <summary>
        /// Builds one self-contained text block: colour components divided by 255 (128 becomes
        /// 0.502), the font size, and the position (x + pn_pos, y), followed by str exactly as
        /// given. pn_pos stays 0 unless alignment code 2 or 3 applies.
        /// </summary>
        public ByteClass PaintTextXY_del(string str, float x, float y, PageProperties pp, CPageNumbers ts, Boolean headerOrFooter)
        {
            float pn_pos = 0;

            // alignment
            if (ts.TextAligment.EfBV1xZy6() == 2 ||
                ts.TextAligment.EfBV1xZy6() == 3)
            {
                // The right edge minus the top offset is used for headers and minus the bottom
                // offset for footers. With width 612, right margin 72 and offset 20 this gives
                // 520, and code 2 halves it to 260.
                if (headerOrFooter)
                    pn_pos = pp.pageWidth - pp.pageMarginRight
                    - ts.GetTopOffset();
                else
                    pn_pos = pp.pageWidth - pp.pageMarginRight
                    - ts.GetBottomOffset();


                if (ts.TextAligment.EfBV1xZy6() == 2)
                    pn_pos = pn_pos / 2;
            }

            ByteClass sss = new ByteClass();

            sss.Add(EncodedText.ax("QgBUAA0A"));

            sss.Add((ts.FontColor.EfBV1xZy6() / 255f).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IAA="));
            sss.Add((ts.FontColor.R9mGLYZSi() / 255f).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IAA="));
            sss.Add((ts.FontColor.V71TTnhNA() / 255f).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IAByAGcADQA="));
            sss.Add(EncodedText.ax("LwBGADAAIAA="));
            sss.Add((ts.FontSize).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IABUAGYADQA="));
            sss.Add(EncodedText.ax("MQAgADAAIAAwACAAMQAgAA=="));
            sss.Add((x + pn_pos).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IAA="));
            sss.Add((y).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
            sss.Add(EncodedText.ax("IABUAG0ADQAoAA=="));

            sss.Add(str);

            sss.Add(EncodedText.ax("KQAgAFQAagANAA=="));

            sss.Add(EncodedText.ax("RQBUAA0A"));

            return sss;
        }

        /// <summary>
        /// Searches the installed GDI+ encoders for one whose MIME type matches and returns null if
        /// none does.
        /// </summary>
        static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Saves bmp to a file as JPEG, with Compression passed as the GDI+ quality setting.
        /// </summary>
        void SaveJpg(Image bmp, string sFileName, long Compression)
        {
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Compression);

            ImageCodecInfo codecInfo = GetEncoderInfo("image/jpeg");

            bmp.Save(sFileName, codecInfo, parameters);

        }      

        /// <summary>
        /// Each call fills one page, starting at the top-left margins, and resumes at tf.curImage.
        /// Progress through images and TIFF frames is kept in tf, so repeated calls continue where
        /// the last one stopped.
        /// </summary>
        public int Parse(XRef xref, ArrayList arImageByte, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, int posEnd, CImageStyle ti, CPageStyle ps, CPageNumbers ts)
        {
            // When tf.trace holds a path, MyTrace appends timestamped checkpoints to that file.
            string trace = tf.trace;

            toStream.Clear();
            // With imageWrite false, the first image on a page is always placed, even if it is
            // taller than the space left.
            tf.imageWrite = false;

            pp.cury = pp.pageHeight - pp.pageMarginTop;
            pp.curx = pp.pageMarginLeft;

            // A page-size component of -1 means that dimension is sized automatically: it is reset
            // to 0 here and grown later to fit the largest image.
            if (ps.PageSize.EfBV1xZy6() == -1f)
                pp.pageWidth = 0;
            if (ps.PageSize.R9mGLYZSi() == -1f)
                pp.pageHeight = 0;

            float prevImgWidth = 0;
            float prevImgHeight = 0;

            if (trace != "")
                MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAAMQAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);
            while (tf.curImage < arImageByte.Count)
            {
                // The image is re-encoded as JPEG when the fastest compression is chosen, when
                // quality is not 100, or when the input starts with the bytes 0xFF 0xD8.
                bool Reduce_tif = false;
                if (ti.CompressionType == CImageStyle.eCompressionType.Fastest)
                    Reduce_tif = true;
                if (ti.Quality != 100)
                    Reduce_tif = true;

                System.IO.MemoryStream mstream = new System.IO.MemoryStream((byte[])arImageByte[tf.curImage]);
                if (((byte[])arImageByte[tf.curImage])[0] == 0xFF && ((byte[])arImageByte[tf.curImage])[1] == 0xD8)
                    Reduce_tif = true;

                if (trace != "")
                    MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAAMgAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);

                System.Drawing.Image im = System.Drawing.Image.FromStream(mstream);

                if (trace != "")
                    MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAAMwAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);
                // TIFF
                if (((byte[])arImageByte[tf.curImage])[0] == 0x49 && ((byte[])arImageByte[tf.curImage])[1] == 0x49 && ((byte[])arImageByte[tf.curImage])[2] == 0x2A)
                {
                    // pnTif is incremented before use, so a value of -1 selects frame 0. Each
                    // frame is placed as its own image, and the same byte array is decoded again
                    // for each frame. For a three-frame file, frames 0 to 2 are placed; on the
                    // next pass 3 is not less than the frame count, so pnTif goes back to -1 and
                    // curImage moves on.
                    tf.pnTif++;
                    try
                    {
                        FrameDimension frameDim = new FrameDimension(im.FrameDimensionsList[0]);
                        int framecount = im.GetFrameCount(frameDim);
                        if (tf.pnTif < framecount)
                        {

                            try
                            {
                                //current image:
                                im.SelectActiveFrame(FrameDimension.Page, tf.pnTif);
                            }
                            catch
                            {
                                // If a frame cannot be selected, or the frame list cannot be read,
                                // the rest of the file is skipped rather than ending the loop.
                                tf.pnTif = -1;
                                tf.curImage++;
                                continue;
                            }
                        }
                        else
                        {
                            tf.pnTif = -1;
                            tf.curImage++;
                            continue;
                        }
                    }
                    catch
                    {
                        tf.pnTif = -1;
                        tf.curImage++;
                        continue;
                    }
                }

                /// SIZE
                float yj = 1;
                // Scale/100 sets the pixel size used for resizing and registration; resolution/100
                // sets the drawn size, and explicit Width or Height values in pixels override it.
                // For an 800x600 image with Scale 50 and resolution 75, the bitmap becomes 400x300
                // and is drawn at 600x450.
                yj = (float)ti.Scale / (float)100;
                float fj = (float)ti.resolution / (float)100;
                float im1xScale = im.Width * yj;
                float im1yScale = im.Height * yj;
                float im1wh = im.Width * fj;
                float im1hh = im.Height * fj;
                if (ti.Width.ValuePx > 0)
                    im1wh = ti.Width.ValuePx;
                if (ti.Height.ValuePx > 0)
                    im1hh = ti.Height.ValuePx;

                if (tf.imageWrite && ti.HorizontalOrder)
                {
                    // In horizontal order, the next image goes to the right of the previous one
                    // when curx + previous width + new width + both margins still fit in the page
                    // width. For example, 36+200+200+72 = 508 fits in 612. Otherwise a new row
                    // starts below the tallest previous image's height plus the interval.
                    if (pp.curx + prevImgWidth + im1wh + pp.pageMarginLeft + pp.pageMarginRight <= pp.pageWidth)
                    {
                        if (prevImgWidth > 0) // if !first
                            pp.curx += prevImgWidth + ti.ImageInterval;
                    }
                    else // новая строка
                    {
                        pp.cury -= prevImgHeight + ti.ImageInterval;
                        pp.curx = pp.pageMarginLeft;
                        prevImgWidth = 0;  // если первый. 
                    }
                }

                // перед рисованием - проверка
                if (tf.imageWrite)
                {
                    // Once an image is on the page, a new image that would end at or below the
                    // bottom margin (3 points of slack) ends the page with 1. An automatic width
                    // also ends it. pnTif is stepped back so the same TIFF frame is tried again on
                    // the next page.
                    if ((pp.cury - im1hh + 3) <= pp.pageMarginBottom || ps.PageSize.EfBV1xZy6() == -1f)
                    {
                        if (ps.PageSize.EfBV1xZy6() == -1f)
                            pp.pageWidth += pp.pageMarginLeft + pp.pageMarginRight;
                        mstream.Close();
                        if (tf.pnTif > -1)
                            tf.pnTif--;
                        return 1;
                    }
                }

                if (ps.PageSize.EfBV1xZy6() == -1f)
                    if (pp.pageWidth < im1wh)
                        pp.pageWidth = im1wh;
                // An automatic height grows to the image height plus both margins, and cury is
                // moved back to the new top.
                if (ps.PageSize.R9mGLYZSi() == -1f)
                    if (pp.pageHeight < im1hh)
                    {
                        pp.pageHeight = im1hh;
                        pp.pageHeight += pp.pageMarginTop + pp.pageMarginBottom;
                        pp.cury = pp.pageHeight - pp.pageMarginTop;
                    }
                tf.imageWrite = true;


                if (trace != "")
                    MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAANAAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);

                Bitmap tempImg;
                // At a scale of 100% the decoded image is used directly and must be a Bitmap for
                // this cast to succeed.
                if (yj != 1)
                    tempImg = ResizeImage(im, (int)(im.Width * yj), (int)(im.Height * yj));
                else
                    tempImg = (Bitmap)im;

                if (trace != "")
                    MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAANQAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);

                if (Reduce_tif)
                {
                    MemoryStream mstreamjpg = new MemoryStream();
                    try
                    {
                        EncoderParameters parameters = new EncoderParameters(1);
                        parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ti.Quality);

                        ImageCodecInfo codecInfo = GetEncoderInfo("image/jpeg");
                        // If encoding with the requested quality throws, the image is saved with
                        // the default JPEG settings instead.
                        tempImg.Save(mstreamjpg, codecInfo, parameters);

                    }
                    catch
                    {
                        tempImg.Save(mstreamjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    System.Byte[] byteImagejpg = mstreamjpg.GetBuffer();

                    ByteClass img2 = new ByteClass((int)(mstreamjpg.Length + 3));
                    // Only the written length is copied, not the whole stream buffer, and an
                    // encoded suffix is then appended.
                    for (int iIndex2 = 0; iIndex2 < mstreamjpg.Length; iIndex2++)
                        img2.Add(byteImagejpg[iIndex2]);

                    mstream.Close();
                    mstreamjpg.Close();
                    img2.Add(EncodedText.ax("DQA="));
                    if (trace != "")
                        MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAANwAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);
                    img.AddPicture(xref, img2, (int)im1xScale, (int)im1yScale, 0);

                }
                else
                {
                    if (trace != "")
                        MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAAOAAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);
                    // This overload receives the Bitmap together with tf and ti instead of encoded
                    // bytes.
                    img.AddPicture(xref, tempImg, (int)im1xScale, (int)im1yScale, tf, ti);
                }

                if (trace != "")
                    MyTrace(EncodedText.ax("UABvAGkAbgB0ACAAUABQADAAOQAwACAA") + DateTime.Now.ToString(EncodedText.ax("eQB5AHkAeQAvAE0ATQAvAGQAZAAgAEgASAA6AG0AbQA6AHMAcwA=")) + "\x0D\x0A", trace);

                // DRAW IMAGE
                toStream.Add(EncodedText.ax("cQANAA=="));
                toStream.Add(im1wh.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                toStream.Add(EncodedText.ax("IAAwACAAMAAgAA=="));
                toStream.Add(im1hh.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                toStream.Add(" ");
                toStream.Add(pp.curx.ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                toStream.Add(" ");
                // The y value is cury minus the drawn height because y decreases down the page, so
                // the bottom edge of the image is the anchor.
                toStream.Add((pp.cury - im1hh).ToString(EncodedText.ax("IwAuADAAMAAwAA=="), new CultureInfo("")));
                toStream.Add(EncodedText.ax("IABjAG0ADQAvAEkA"));
                // ImgTable.Count - 1 refers to the picture that was just registered.
                toStream.Add((img.ImgTable.Count - 1).ToString());
                toStream.Add(EncodedText.ax("IABEAG8ADQBRAA0A"));
                // In vertical order, every image starts a new line: cury drops by its height plus
                // the interval, and curx returns to the left margin.
                if (!ti.HorizontalOrder)
                {
                    pp.cury -= im1hh + ti.ImageInterval;
                    pp.curx = pp.pageMarginLeft;
                }
                prevImgHeight = im1hh;
                prevImgWidth = im1wh;

                // curImage advances only when no TIFF frame is pending, so multi-frame files stay
                // on the same entry.
                if (tf.pnTif == -1)
                    tf.curImage++;
            }

            // Once every image is placed, an automatic width gets both margins added and 2 signals
            // that the list is finished.
            if (ps.PageSize.EfBV1xZy6() == -1f)
                pp.pageWidth += pp.pageMarginLeft + pp.pageMarginRight;
            return 2;
        }

        /// <summary>
        /// Draws the source image into a new bitmap of the requested size with high-quality bicubic
        /// settings. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
            }
            return bitmap;
        }

        /// <summary>
        /// Appends s plus an encoded suffix to the file at path. Any exception is swallowed, so a
        /// failure to write the trace never stops processing.
        /// </summary>
        public void MyTrace(string s, string path)
        {
            try
            {
                StreamWriter sw = new StreamWriter(path, true);
                sw.Write(s + EncodedText.ax("DQAKAA=="));
                sw.Close();
            }
            catch (Exception)
            {
            }
        }

    }
}
