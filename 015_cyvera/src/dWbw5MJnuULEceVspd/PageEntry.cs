using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PdfParsing;

namespace dWbw5MJnuULEceVspd
{
    // One object of the PDF that PdfReader reads: its number, where it starts (tdLOkdvQd) and its text up to its stream (ch).
    internal class PageEntry
    {
        internal PdfReader reader;
        internal int id;
        internal long tdLOkdvQd;
        internal string ch;

        internal static PageEntry EfBV1xZy6(PdfReader reader, int id, long offset)
        {
            PageEntry entry = new PageEntry();
            entry.reader = reader;
            entry.id = id;
            entry.tdLOkdvQd = offset;
            reader.Source.Seek(offset, SeekOrigin.Begin);
            StreamReader source = new StreamReader(reader.Source);
            StringBuilder text = new StringBuilder();
            string line;
            while ((line = source.ReadLine()) != null && line.IndexOf("stream") == -1 && line.IndexOf("endobj") == -1)
                text.Append(line).Append('\r');
            entry.ch = text.ToString();
            return entry;
        }

        // the page objects below this page tree node, in order
        internal ArrayList EbovqtHMr()
        {
            ArrayList pages = new ArrayList();
            Match kids = Regex.Match(ch, @"/Kids\s*\[([^\]]*)\]");
            if (!kids.Success)
            {
                pages.Add(this);
                return pages;
            }
            foreach (Match kid in Regex.Matches(kids.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
            {
                PageEntry page = reader.GetPage(int.Parse(kid.Groups[1].Value));
                if (page != null)
                    pages.AddRange(page.EbovqtHMr());
            }
            return pages;
        }
    }
}
