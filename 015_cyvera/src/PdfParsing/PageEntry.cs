using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfParsing
{
    // One object of the PDF that PdfReader reads: its number, where it starts (offset) and its text up to its stream (text).
    internal class PageEntry
    {
        internal PdfReader reader;
        internal int id;
        internal long offset;
        internal string text;

        internal static PageEntry Read(PdfReader reader, int id, long offset)
        {
            PageEntry entry = new PageEntry();
            entry.reader = reader;
            entry.id = id;
            entry.offset = offset;
            reader.Source.Seek(offset, SeekOrigin.Begin);
            StreamReader source = new StreamReader(reader.Source);
            StringBuilder lines = new StringBuilder();
            string line;
            while ((line = source.ReadLine()) != null && line.IndexOf("stream") == -1 && line.IndexOf("endobj") == -1)
                lines.Append(line).Append('\r');
            entry.text = lines.ToString();
            return entry;
        }

        // the page objects below this page tree node, in order
        internal ArrayList PageObjects()
        {
            ArrayList pages = new ArrayList();
            Match kids = Regex.Match(text, @"/Kids\s*\[([^\]]*)\]");
            if (!kids.Success)
            {
                pages.Add(this);
                return pages;
            }
            foreach (Match kid in Regex.Matches(kids.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
            {
                PageEntry page = reader.GetPage(int.Parse(kid.Groups[1].Value));
                if (page != null)
                    pages.AddRange(page.PageObjects());
            }
            return pages;
        }
    }
}
