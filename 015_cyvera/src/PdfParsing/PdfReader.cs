/*
 * Reads a document stream's cross-reference data and indexes its objects by number. Parse runs the
 * steps in order. FindStartXref reads the offset that follows a marker near the end, and
 * ReadTrailer collects text from that offset. ReadXrefOffsets gathers entry offsets, following
 * linked sections recursively, and ReadPages reads an entry at each offset into Pages, keyed by
 * object number. GetPageRefs and GetPageCount then walk from Trailer through two named references,
 * so Parse must run before them. Every step shares Source and repositions it with Seek.
 */
namespace PdfParsing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;

    internal class PdfReader
    {
        /// <summary>
        /// The field starts out holding the empty OnProgress, so invoking it in ReadPages is never
        /// null even with no subscribers.
        /// </summary>
        private ProgressHandler progressHandler;
        internal string Trailer;
        internal Stream Source;
        internal Hashtable Pages;

        public PdfReader(Stream InputStream)
        {
            this.Source = InputStream;
            this.progressHandler = new ProgressHandler(this.OnProgress);
        }

        private void OnProgress(int current, int total)
        {
        }

        /// <summary>
        /// The synchronized accessors lock the instance while delegates are combined into or
        /// removed from progressHandler.
        /// </summary>
        internal event ProgressHandler Progress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.progressHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.progressHandler -= value;
            }
        }

        public void Parse()
        {
            long num = this.FindStartXref();

            this.Trailer = this.ReadTrailer(num);
            long[] offs = this.ReadXrefOffsets(num);

            this.ReadPages(offs);
        }

        private void ReadPages(long[] offs)
        {
            this.Pages = new Hashtable();

            int i = 0;
            int offsLength = offs.Length;
            foreach (long off in offs) {
                // Progress is reported as (index, total) before each offset is read.
                this.progressHandler(i, offsLength);

                this.Source.Seek(off, SeekOrigin.Begin);
                // A fresh StreamReader after each Seek starts at off, whereas an older reader
                // would keep returning its buffered data.
                StreamReader reader = new StreamReader(this.Source);
                string line = reader.ReadLine();
                // A line shorter than two characters is skipped once, and the next line is matched
                // instead.
                if (line.Length < 2) line = reader.ReadLine();

                Match match = Regex.Match(line, EncodedStrings.ax("MABcAHMAKwAgADsAXABzACsAKABcAGQAKwApAA=="), RegexOptions.ExplicitCapture);

                // Only matching lines add an entry; the first entry for an object number is kept
                // and later duplicates are ignored.
                if (match.Success) {
                    int integer = int.Parse(match.Groups[EncodedStrings.ax("MQ==")].Value);
                    if (!this.Pages.ContainsKey(integer)) {
                        this.Pages.Add(integer, PageEntry.Read(this, integer, off));
                    }
                }

                i++;
            }
        }

        internal PageEntry FindReference(string data, string index)
        {
            // The pattern joins a fixed prefix, the caller's index text and a suffix with a
            // numeric group. The captured number selects the entry from Pages, and no match
            // returns null.
            string pattern = EncodedStrings.ax("LwA=") + index + EncodedStrings.ax("XABzACsAKABcAGQAKwApAFwAcwArAFIAIAA7");
            Match match = Regex.Match(data, pattern, RegexOptions.ExplicitCapture);
            if (!match.Success)
            {
                return null;
            }
            return this.GetPage(int.Parse(match.Groups[EncodedStrings.ax("MQ==")].Value));
        }

        internal PageEntry GetPage(int byteId)
        {
            // An absent key yields null from the Hashtable, and the as cast returns null for any
            // value that is not a PageEntry.
            return (this.Pages[byteId] as PageEntry);
        }

        [SpecialName]
        internal ArrayList GetPageRefs()
        {
            // Needs Parse first, since Trailer and Pages come from it; the second lookup searches
            // the text of the entry found first.
            PageEntry rootObject = this.FindReference(this.Trailer, EncodedStrings.ax("UgBvAG8AdAA="));
            PageEntry pages = this.FindReference(rootObject.text, EncodedStrings.ax("UABhAGcAZQBzAA=="));
            ArrayList pageRefs = pages.PageObjects();
            return pageRefs;
        }

        [SpecialName]
        public int GetPageCount()
        {
            // The whole reference list is rebuilt on every call just to be counted.
            return this.GetPageRefs().Count;
        }

        // we return list of reference objects 
        private long[] ReadXrefOffsets(long num)
        {
            // The starting offset is marked visited so a section linking back to it is not read
            // again, which also stops cycles.
            HashSet<long> visited = new HashSet<long>();
            visited.Add(num);
            return this.ReadXrefOffsets(num, visited);
        }

        private long[] ReadXrefOffsets(long num, HashSet<long> visited)
        {
            this.Source.Seek(num, SeekOrigin.Begin);
            ArrayList list = new ArrayList();

            StreamReader reader = new StreamReader(this.Source);
            string line = "";

            // A match of this pattern links to another section, and its text after the first six
            // characters is parsed as that section's offset.
            string pattern = EncodedStrings.ax("LwAvAFsAXgAvAFwAcwBdAFsALwBcAHMAAgACNAAxAF0AKwBcAHMAXABzAEkAcwBcAHMAKgA=");

            bool flag = true;
            while (flag)
            {
                // Entry lines have their first ten characters parsed as a long, so leading zeros
                // drop: a line starting 0000001234 adds 1234. On the first pass the empty initial
                // line is tested.
                if (Regex.IsMatch(line, EncodedStrings.ax("XABkAHsAMQAwAH0AIAAwADAAMAAwADAAIABuAFwAcwAqAA==")))
                {
                    list.Add(long.Parse(line.Substring(0, 10)));
                }

                line = reader.ReadLine();
                // Reading stops at the end of the stream or at a line matching the terminator
                // pattern, and that last line is still scanned for a link below.
                flag = (line != null) && !Regex.IsMatch(line, EncodedStrings.ax("XABzAHQAYQByAHQAeAByAGUAZgA="));

                if (line != null)
                {
                    Match m = Regex.Match(line, pattern);
                    if (m.Success)
                    {
                        long prev = long.Parse(m.Value.Substring(6));
                        // HashSet.Add returns false for an offset already seen, so each section is
                        // read at most once, and its offsets are appended after those already
                        // gathered.
                        if (visited.Add(prev))
                        {
                            list.AddRange(this.ReadXrefOffsets(prev, visited));
                        }
                    }
                }
            }

            // ToArray with typeof(long) yields a long[] of all collected offsets in reading order.
            return (list.ToArray(typeof(long)) as long[]);
        }

        private long FindStartXref()
        {
            StreamReader reader = new StreamReader(this.Source);
            // Scanning begins 100 bytes before the end, so the marker must lie within that tail.
            this.Source.Seek((long)(this.Source.Length - 100L), SeekOrigin.Begin);
            string input = "";
            while (!input.StartsWith(EncodedStrings.ax("cwB0AGEAcgB0AHgAcgBlAGYA")))
            {
                input = reader.ReadLine();
            }
            // The line after the marker holds the offset; long.Parse throws on non-numeric text,
            // and -1 is rejected explicitly.
            long num = long.Parse(reader.ReadLine());
            if (num == -1L)
            {
                throw new Exception(EncodedStrings.ax("QwBhAG4AbgBvAHQAIABmAGkAbgBkACAAdABoAGUAIABzAHQAYQByAHQAeAByAGUAZgA="));
            }
            return num;
        }

        private string ReadTrailer(long num)
        {
            this.Source.Seek(num, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(this.Source);
            string str2;
            string str = "";
            bool flag = false;
            // Lines are read up to one containing the stop text, which is excluded. Each line
            // containing the start text clears str and turns on collection, so only lines from the
            // last such line onward are kept, each trimmed and followed by a separator.
            while ((str2 = reader.ReadLine()).IndexOf(EncodedStrings.ax("dAByAGEAaQBsAGUAcgA=")) == -1)
            {
                str2 = str2.Trim();
                if (str2.IndexOf(EncodedStrings.ax("PABQAHIAaQBuAHQA")) >= 0)
                {
                    str = "";
                    flag = true;
                }
                if (flag)
                {
                    str = str + str2 + EncodedStrings.ax("DQA=");
                }
            }
            if (str == "")
            {
                throw new Exception(EncodedStrings.ax("VgBhAGwAdQBlAHMAIABoAGEAdgBlACAAbgBvAHQAIABiAGUAZQBuACAAZgBvAHUAbgBkAA=="));
            }
            return str;
        }
    }
}
