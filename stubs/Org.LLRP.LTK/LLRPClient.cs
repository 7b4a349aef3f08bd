// Stand-in for the LLRP Toolkit's LLRPClient and LLRPXmlParser (Org.LLRP.LTK.LLRPV1). A reader is a device:
// this client talks to the reader stand-in (stubs/RfidDevice, "llrp" mode) over TCP, one text line per
// message: requests "<MESSAGE> <fields>", replies "<MESSAGE>_RESPONSE <StatusCode>" or "ERROR_MESSAGE <StatusCode>",
// reports "RO_ACCESS_REPORT <epc> <antenna> <rssi> [<words written>]", events "READER_EVENT_NOTIFICATION <status>".
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Org.LLRP.LTK.LLRPV1.DataType;
using Org.LLRP.LTK.LLRPV1.Impinj;

namespace Org.LLRP.LTK.LLRPV1
{
    public delegate void delegateRoAccessReport(MSG_RO_ACCESS_REPORT msg);
    public delegate void delegateReaderEventNotification(MSG_READER_EVENT_NOTIFICATION msg);

    public class LLRPClient
    {
        TcpClient link;
        StreamWriter writer;
        BlockingCollection<string> replies;

        public event delegateRoAccessReport OnRoAccessReportReceived;
        public event delegateReaderEventNotification OnReaderEventNotification;

        public bool IsConnected { get { return link != null && link.Connected; } }

        /// <summary>Connects to "host" or "host:port" (LLRP's port 5084 by default) and waits for the
        /// reader's connection event, which gives the status.</summary>
        public bool Open(string llrp_reader_name, int timeout, out ENUM_ConnectionAttemptStatusType status)
        {
            status = ENUM_ConnectionAttemptStatusType.Failed_Reason_Other_Than_A_Connection_Already_Exists;
            string host = llrp_reader_name;
            int port = 5084;
            int colon = host.LastIndexOf(':');
            if (colon > 0)
            {
                port = int.Parse(host.Substring(colon + 1));
                host = host.Substring(0, colon);
            }
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(timeout))
                    return false;
            }
            catch (AggregateException)
            {
                return false;
            }
            var reader = new StreamReader(client.GetStream());
            client.ReceiveTimeout = timeout;
            string[] first = (reader.ReadLine() ?? "").Split(' ');
            client.ReceiveTimeout = 0;
            if (first[0] != "READER_EVENT_NOTIFICATION" || !Enum.TryParse(first[1], out status))
                return false;
            link = client;
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            replies = new BlockingCollection<string>();
            var queue = replies;
            new Thread(() => Receive(reader, queue)) { IsBackground = true }.Start();
            return status == ENUM_ConnectionAttemptStatusType.Success;
        }

        public void Close()
        {
            if (link != null)
                link.Close();
            link = null;
        }

        /// <summary>Replies go to the waiting request; reports and events are raised in order on another
        /// thread, so a handler may send requests of its own.</summary>
        void Receive(StreamReader reader, BlockingCollection<string> queue)
        {
            var events = new BlockingCollection<Action>();
            new Thread(() => { foreach (Action raise in events.GetConsumingEnumerable()) raise(); }) { IsBackground = true }.Start();
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ');
                    if (parts[0] == "RO_ACCESS_REPORT")
                        events.Add(() => OnRoAccessReportReceived?.Invoke(Report(parts)));
                    else if (parts[0] == "READER_EVENT_NOTIFICATION")
                        events.Add(() => OnReaderEventNotification?.Invoke(new MSG_READER_EVENT_NOTIFICATION { Event = parts[1] }));
                    else
                        queue.Add(line);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            events.CompleteAdding();
        }

        static MSG_RO_ACCESS_REPORT Report(string[] parts)
        {
            var data = new PARAM_TagReportData();
            IParameter epc = parts[1].Length == 24 ? (IParameter)new PARAM_EPC_96 { EPC = { Hex = parts[1] } } : new PARAM_EPCData { EPC = { Hex = parts[1] } };
            data.EPCParameter.Add(epc);
            data.AntennaID.AntennaID = ushort.Parse(parts[2]);
            data.PeakRSSI.PeakRSSI = sbyte.Parse(parts[3]);
            if (parts.Length > 4)
                data.AccessCommandOpSpecResult.Add(new PARAM_C1G2WriteOpSpecResult { NumWordsWritten = ushort.Parse(parts[4]) });
            return new MSG_RO_ACCESS_REPORT { TagReportData = new[] { data } };
        }

        /// <summary>Sends the request and waits for its reply: null with msg_err null on a timeout.</summary>
        T Transact<T>(Message msg, out MSG_ERROR_MESSAGE msg_err, int time_out) where T : Response, new()
        {
            msg_err = null;
            string reply;
            try
            {
                writer.WriteLine(msg.Line);
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is NullReferenceException)
            {
                msg_err = new MSG_ERROR_MESSAGE { LLRPStatus = { StatusCode = ENUM_StatusCode.R_DeviceError, ErrorDescription = "not connected" } };
                return null;
            }
            if (!replies.TryTake(out reply, time_out))
                return null;
            string[] parts = reply.Split(' ');
            var status = (ENUM_StatusCode)Enum.Parse(typeof(ENUM_StatusCode), parts[1]);
            if (parts[0] == "ERROR_MESSAGE")
            {
                msg_err = new MSG_ERROR_MESSAGE { LLRPStatus = { StatusCode = status } };
                return null;
            }
            return new T { LLRPStatus = { StatusCode = status } };
        }

        public MSG_ADD_ROSPEC_RESPONSE ADD_ROSPEC(MSG_ADD_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_ADD_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_ENABLE_ROSPEC_RESPONSE ENABLE_ROSPEC(MSG_ENABLE_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_ENABLE_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_START_ROSPEC_RESPONSE START_ROSPEC(MSG_START_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_START_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_STOP_ROSPEC_RESPONSE STOP_ROSPEC(MSG_STOP_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_STOP_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_DISABLE_ROSPEC_RESPONSE DISABLE_ROSPEC(MSG_DISABLE_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_DISABLE_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_DELETE_ROSPEC_RESPONSE DELETE_ROSPEC(MSG_DELETE_ROSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_DELETE_ROSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_SET_READER_CONFIG_RESPONSE SET_READER_CONFIG(MSG_SET_READER_CONFIG msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_SET_READER_CONFIG_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_ADD_ACCESSSPEC_RESPONSE ADD_ACCESSSPEC(MSG_ADD_ACCESSSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_ADD_ACCESSSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_DELETE_ACCESSSPEC_RESPONSE DELETE_ACCESSSPEC(MSG_DELETE_ACCESSSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_DELETE_ACCESSSPEC_RESPONSE>(msg, out msg_err, time_out); }
        public MSG_ENABLE_ACCESSSPEC_RESPONSE ENABLE_ACCESSSPEC(MSG_ENABLE_ACCESSSPEC msg, out MSG_ERROR_MESSAGE msg_err, int time_out) { return Transact<MSG_ENABLE_ACCESSSPEC_RESPONSE>(msg, out msg_err, time_out); }

        /// <summary>Vendor messages: the reply comes back as the vendor's response class.</summary>
        public MSG_CUSTOM_MESSAGE CUSTOM_MESSAGE(MSG_CUSTOM_MESSAGE msg, out MSG_ERROR_MESSAGE msg_err, int time_out)
        {
            if (msg is MSG_IMPINJ_ENABLE_EXTENSIONS)
                return Transact<MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE>(msg, out msg_err, time_out);
            return Transact<MSG_CUSTOM_MESSAGE>(msg, out msg_err, time_out);
        }
    }

    /// <summary>Reads an LLRP message written in LLRP's XML form (the messages Fensanix builds from XML).</summary>
    public static class LLRPXmlParser
    {
        public static void ParseXMLToLLRPMessage(string xmlstr, out Message msg, out ENUM_LLRP_MSG_TYPE type)
        {
            XElement root = XDocument.Parse(xmlstr).Root;
            XNamespace ns = root.Name.Namespace;
            // Only ADD_ROSPEC and SET_READER_CONFIG parse here, and only their ROSpecID or
            // ResetToFactoryDefault is read. Any other message name throws. The toolkit reads the
            // whole message.
            type = (ENUM_LLRP_MSG_TYPE)Enum.Parse(typeof(ENUM_LLRP_MSG_TYPE), root.Name.LocalName);
            if (type == ENUM_LLRP_MSG_TYPE.ADD_ROSPEC)
                msg = new MSG_ADD_ROSPEC { ROSpecID = (uint)root.Element(ns + "ROSpec").Element(ns + "ROSpecID") };
            else
                msg = new MSG_SET_READER_CONFIG { ResetToFactoryDefault = (bool)root.Element(ns + "ResetToFactoryDefault") };
        }
    }
}
