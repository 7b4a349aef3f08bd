using System.Collections;

namespace cyvera
{
    // The PDF objects written so far: each is appended to body and its offset recorded for the xref table.
    public class XRef
    {
        public ByteClass body = new ByteClass();
        public ArrayList offsets = new ArrayList();   // offsets[n - 1]: where object n starts in body

        public int AddObject(string dict, ByteClass stream)
        {
            int n = offsets.Count + 1;
            offsets.Add(body.len);
            body.Add(n + " 0 obj\r<< " + dict + (stream != null ? " /Length " + stream.len : "") + " >>\r");
            if (stream != null)
            {
                body.Add("stream\r");
                body.Add(stream);
                body.Add("\rendstream\r");
            }
            body.Add("endobj\r");
            return n;
        }
    }
}
