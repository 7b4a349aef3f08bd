using System;
using System.Text;

namespace cyvera
{
    // The bytes of a PDF (or of a part of one) as Parser writes them; b grows as bytes are added, len counts them.
    public class ByteClass
    {
        public byte[] b;
        public int len;

        public ByteClass() : this(256) { }

        public ByteClass(int size)
        {
            b = new byte[Math.Max(size, 1)];
        }

        public void Add(byte x)
        {
            if (len == b.Length)
                Array.Resize(ref b, b.Length * 2);
            b[len++] = x;
        }

        public void Add(string s)
        {
            foreach (char ch in s)
                Add((byte)ch);
        }

        public void Add(ByteClass bc)
        {
            for (int i = 0; i < bc.len; i++)
                Add(bc.b[i]);
        }

        public void Clear()
        {
            len = 0;
        }

        public int IndexOf(string s)
        {
            return ToString().IndexOf(s, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return Encoding.GetEncoding(28591).GetString(b, 0, len);
        }
    }
}
