// Stand-in for a DOT-R900 handheld reader: answers its text commands (each ending in '\r') on a serial
// port or on TCP (the Bluetooth serial link of stubs/InTheHand.Net.Personal).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RfidDevice
{
    public class DotrReader
    {
        readonly TagField field;
        public int Battery = 80;

        public DotrReader(TagField field) { this.field = field; }

        public IDisposable ListenTcp(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => { using (client) Serve(client.GetStream(), client.GetStream()); }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return new Closer(listener.Stop);
        }

        /// <summary>Serves the device end of a serial line, e.g. one end of a socat pty pair (opened as a file:
        /// a pty has no modem lines for SerialPort to set).</summary>
        public IDisposable OpenSerial(string path)
        {
            return OpenSerial(path, Serve);
        }

        /// <summary>Opens the device end of a serial line and hands its input and output to serve, on a thread of its own.</summary>
        internal static IDisposable OpenSerial(string path, Action<Stream, Stream> serve)
        {
            var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            var output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            new Thread(() => serve(input, output)) { IsBackground = true }.Start();
            return new Closer(() => { input.Close(); output.Close(); });
        }

        /// <summary>Serves one link until it closes.</summary>
        public void Serve(Stream link, Stream output)
        {
            var session = new Session { Link = output };
            var line = new StringBuilder();
            try
            {
                int b;
                while ((b = link.ReadByte()) >= 0)
                {
                    if (b == '\n')
                        continue;
                    if (b != '\r')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    Answer(session, line.ToString());
                    line.Clear();
                }
            }
            catch (Exception)
            {
                // The link was closed.
            }
            session.Inventory = false;
        }

        class Session
        {
            public Stream Link;
            public volatile bool LastEmpty, Inventory;

            public void Send(string text)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text + "\r");
                lock (this)
                {
                    Link.Write(bytes, 0, bytes.Length);
                    Link.Flush();
                }
            }
        }

        void Answer(Session session, string command)
        {
            if (command == "")
            {
                // A run of empty lines opens the interface; it is answered once.
                if (!session.LastEmpty)
                    session.Send("ok");
                session.LastEmpty = true;
                return;
            }
            session.LastEmpty = false;
            if (command == "bye")
            {
                session.Inventory = false;
                session.Send("ok");
            }
            else if (command == "s")
            {
                session.Inventory = false;
                session.Send("ok");
            }
            else if (command.StartsWith("I,"))
            {
                session.Send("ok");
                if (!session.Inventory)
                {
                    session.Inventory = true;
                    new Thread(() => Inventory(session)) { IsBackground = true }.Start();
                }
            }
            else if (command == "Br.batt,0")
            {
                session.Send("Br.batt," + Battery);
            }
            else if (command.StartsWith("W,"))
            {
                // W,6,<bank>,<word pointer>,<data>,<password>,<end flag>,<mask>,<timeout>
                string[] f = command.Split(',');
                session.Send("ok");
                session.Send(f[2] == "1" && field.Write(int.Parse(f[3]), f[4]) ? "ok,e=0" : "ng,no tag");
            }
            else
            {
                session.Send("ok");
            }
        }

        void Inventory(Session session)
        {
            try
            {
                while (session.Inventory)
                {
                    foreach (string epc in field.Epcs)
                        if (session.Inventory)
                            session.Send(TagField.Backscatter(epc));
                    Thread.Sleep(300);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }
    }

    class Closer : IDisposable
    {
        readonly Action close;
        public Closer(Action close) { this.close = close; }
        public void Dispose() { close(); }
    }
}
