// Stand-in for an LLRP (Impinj) reader: keeps ROSpecs and AccessSpecs as LLRP defines them and reports the
// tags in its field while a ROSpec is active, one text line per message (the form stubs/Org.LLRP.LTK speaks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RfidDevice
{
    public class LlrpReader
    {
        readonly TagField field;
        readonly Dictionary<uint, string> roSpecs = new Dictionary<uint, string>();
        readonly Dictionary<uint, AccessSpec> accessSpecs = new Dictionary<uint, AccessSpec>();

        class AccessSpec
        {
            public int Bank, WordPointer, Count;
            public string Data;
            public bool Enabled;
        }

        LlrpReader(TagField field) { this.field = field; }

        public static IDisposable Listen(int port, TagField field)
        {
            var reader = new LlrpReader(field);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => { using (client) reader.Serve(client.GetStream()); }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return new Closer(listener.Stop);
        }

        void Serve(Stream link)
        {
            var input = new StreamReader(link);
            var output = new StreamWriter(link) { AutoFlush = true, NewLine = "\n" };
            var alive = new CancellationTokenSource();
            Action<string> send = text => { lock (output) output.WriteLine(text); };
            try
            {
                send("READER_EVENT_NOTIFICATION Success");
                new Thread(() => Report(send, alive.Token)) { IsBackground = true }.Start();
                string line;
                while ((line = input.ReadLine()) != null)
                    lock (roSpecs)
                        send(Answer(line.Split(' ')));
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            alive.Cancel();
        }

        string Answer(string[] m)
        {
            string reply = m[0] + "_RESPONSE ";
            uint id = m.Length > 1 && char.IsDigit(m[1][0]) ? uint.Parse(m[1]) : 0;
            bool known = roSpecs.ContainsKey(id);
            switch (m[0])
            {
                case "CUSTOM_MESSAGE":
                    return m[1] == "IMPINJ_ENABLE_EXTENSIONS" ? m[1] + "_RESPONSE M_Success" : "ERROR_MESSAGE M_UnsupportedMessage";
                case "SET_READER_CONFIG":
                    if (m[1] == "True")
                    {
                        roSpecs.Clear();
                        accessSpecs.Clear();
                    }
                    return reply + "M_Success";
                case "ADD_ROSPEC":
                    if (known || id == 0)
                        return reply + "M_FieldError";
                    roSpecs[id] = "Disabled";
                    return reply + "M_Success";
                case "ENABLE_ROSPEC":
                    return Move(reply, id, "Disabled", "Inactive");
                case "START_ROSPEC":
                    return Move(reply, id, "Inactive", "Active");
                case "STOP_ROSPEC":
                    return Move(reply, id, "Active", "Inactive");
                case "DISABLE_ROSPEC":
                    if (id != 0 && !known)
                        return reply + "M_FieldError";
                    foreach (uint key in roSpecs.Keys.Where(k => id == 0 || k == id).ToList())
                        roSpecs[key] = "Disabled";
                    return reply + "M_Success";
                case "DELETE_ROSPEC":
                    if (id != 0 && !known)
                        return reply + "M_FieldError";
                    foreach (uint key in roSpecs.Keys.Where(k => id == 0 || k == id).ToList())
                        roSpecs.Remove(key);
                    return reply + "M_Success";
                case "ADD_ACCESSSPEC":
                    if (accessSpecs.ContainsKey(id))
                        return reply + "M_FieldError";
                    accessSpecs[id] = new AccessSpec { Bank = int.Parse(m[2]), WordPointer = int.Parse(m[3]), Data = m[4], Count = int.Parse(m[5]) };
                    return reply + "M_Success";
                case "DELETE_ACCESSSPEC":
                    if (id != 0 && !accessSpecs.ContainsKey(id))
                        return reply + "M_FieldError";
                    foreach (uint key in accessSpecs.Keys.Where(k => id == 0 || k == id).ToList())
                        accessSpecs.Remove(key);
                    return reply + "M_Success";
                case "ENABLE_ACCESSSPEC":
                    if (!accessSpecs.ContainsKey(id))
                        return reply + "M_FieldError";
                    accessSpecs[id].Enabled = true;
                    return reply + "M_Success";
                default:
                    return "ERROR_MESSAGE M_UnsupportedMessage";
            }
        }

        string Move(string reply, uint id, string from, string to)
        {
            if (!roSpecs.ContainsKey(id) || roSpecs[id] != from)
                return reply + "M_FieldError";
            roSpecs[id] = to;
            return reply + "M_Success";
        }

        /// <summary>While a ROSpec is active, reports every tag in the field each round; an enabled AccessSpec
        /// writes the first tag it meets and counts down its operations.</summary>
        void Report(Action<string> send, CancellationToken alive)
        {
            try
            {
                while (!alive.WaitHandle.WaitOne(300))
                {
                    var reports = new List<string>();
                    lock (roSpecs)
                    {
                        if (!roSpecs.ContainsValue("Active"))
                            continue;
                        string[] epcs = field.Epcs;
                        for (int i = 0; i < epcs.Length; i++)
                        {
                            string report = "RO_ACCESS_REPORT {0} 1 " + (-50 - i);
                            var access = accessSpecs.FirstOrDefault(a => a.Value.Enabled);
                            if (access.Value != null && access.Value.Bank == 1 && i == 0 && field.Write(access.Value.WordPointer, access.Value.Data))
                            {
                                report += " " + access.Value.Data.Length / 4;
                                if (--access.Value.Count == 0)
                                    accessSpecs.Remove(access.Key);
                            }
                            reports.Add(string.Format(report, field.Epcs[i]));
                        }
                    }
                    foreach (string report in reports)
                        send(report);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }
    }
}
