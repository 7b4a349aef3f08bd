// Stand-in for the LLRP Toolkit's data types (Org.LLRP.LTK.LLRPV1.DataType): only the members Fensanix calls.
using System;
using System.Linq;
using System.Text;

namespace Org.LLRP.LTK.LLRPV1.DataType
{
    /// <summary>Base of every LLRP message. Line is what the stand-in sends to the reader for it.</summary>
    public class Message
    {
        internal virtual string Line { get { return null; } }
    }

    /// <summary>A two-bit field, e.g. a Gen2 memory bank number.</summary>
    public class TwoBits
    {
        internal readonly ushort Value;
        public TwoBits(ushort value) { Value = (ushort)(value & 3); }
    }

    /// <summary>Words of tag memory, e.g. data to write.</summary>
    public class UInt16Array
    {
        internal ushort[] Words = new ushort[0];

        public static UInt16Array FromHexString(string str)
        {
            var array = new UInt16Array();
            array.Words = Enumerable.Range(0, str.Length / 4).Select(i => Convert.ToUInt16(str.Substring(i * 4, 4), 16)).ToArray();
            return array;
        }

        public string ToHexString()
        {
            var text = new StringBuilder();
            foreach (ushort word in Words)
                text.Append(word.ToString("X4"));
            return text.ToString();
        }
    }

    /// <summary>An EPC as reported by the reader.</summary>
    public class LLRPBitArray
    {
        internal string Hex = "";
        public string ToHexString() { return Hex; }
    }
}
