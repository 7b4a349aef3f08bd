// Stand-in for a MicroUHF reader/writer on a serial line: answers the text commands that 008's
// MicroUhfRfidWriter sends (each ending in '\r'). The device echoes each command line, then answers:
//   s            "V<version>" (the writer picks its write command from it)
//   W<hex>       (version 2.17 on, after "T.") or W.,<hex> (older): writes the EPC of the first tag
//   k            the EPCs of the tags in the field, in lower case, one a line
// other commands (p, D, K, Q<n>, T.) are echoed only.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace RfidDevice
{
    public class MicroUhfReader
    {
        readonly TagField field;
        public string Version = "2.20";

        public MicroUhfReader(TagField field) { this.field = field; }

        /// <summary>Serves the device end of a serial line (one end of a socat pty pair, opened as a file).</summary>
        public IDisposable OpenSerial(string path)
        {
            return DotrReader.OpenSerial(path, Serve);
        }

        void Serve(Stream link, Stream output)
        {
            var line = new StringBuilder();
            try
            {
                int b;
                while ((b = link.ReadByte()) >= 0)
                {
                    if (b != '\r')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    byte[] reply = Encoding.ASCII.GetBytes(line + "\r\n" + Answer(line.ToString()));
                    output.Write(reply, 0, reply.Length);
                    output.Flush();
                    line.Clear();
                }
            }
            catch (Exception)
            {
                // The link was closed.
            }
        }

        string Answer(string command)
        {
            if (command == "s")
                return "V" + Version + "\r\n";
            if (command == "k")
                return string.Concat(field.Epcs.Select(epc => epc.ToLowerInvariant() + "\r\n"));
            if (command.StartsWith("W"))
            {
                string hex = command.StartsWith("W.,") ? command.Substring(3) : command.Substring(1);
                bool isHex = hex.Length > 0 && hex.All(c => Uri.IsHexDigit(c));
                return (isHex && field.Write(2, hex) ? "ok" : "ng") + "\r\n";
            }
            return "";
        }
    }
}
