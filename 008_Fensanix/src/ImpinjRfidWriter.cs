/*
 * Writes data to an RFID tag over LLRP. The constructor checks that the reader at the host accepts
 * a connection and subscribes to access reports. Each writeDataToTag call reuses the same client
 * and sends its steps in a fixed order: it removes any earlier ROSpec and AccessSpec, enables
 * extensions, applies the reader configuration from an XML file, adds and enables a new ROSpec,
 * then adds and enables an AccessSpec whose single write operation carries the tag ID before
 * starting the ROSpec. Starting the ROSpec only begins the operation. The result arrives later
 * through the report callback, which reads how many words were written, deletes the ROSpec, closes
 * the connection and tells each listener whose isEnabled returns true whether the write succeeded.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Org.LLRP.LTK.LLRPV1;
using Org.LLRP.LTK.LLRPV1.DataType;
using Org.LLRP.LTK.LLRPV1.Impinj;

namespace Fensanix
{

    /// <summary>
    /// One instance keeps one LLRPClient and one host for its lifetime, opening and closing that
    /// same client for each write instead of creating a new one.
    /// </summary>
    internal class ImpinjRfidWriter : RfidWriter
    {
        /// <summary>
        /// Enable, start, stop and delete all address the ROSpec by this number, so it must equal
        /// the ROSpecID 1111 written in the ADD_ROSPEC XML.
        /// </summary>
        private static uint RO_SPEC_ID = 1111;
        private static string TAG_MASK = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
        private static string TAG_DATA = "300833B2DDD90140000000000000109A";

        
        /// <summary>
        /// Fixed so that deleteAccessSpec can remove a spec from an earlier write before
        /// addAccessSpecForWriting adds a new one under the same ID.
        /// </summary>
        private static uint ACCESS_SPEC_ID = 456;
        
        /// <summary>
        /// Set true only after START_ROSPEC succeeds, and false when a step fails or a ROSpec
        /// delete gets a response; deleteRoSpec sets it true when the delete gets no response.
        /// </summary>
        private bool scanning;
        private LLRPClient reader;
        private String host;
        private LLRPMessageTypePair response;
        /// <summary>
        /// Write results go to these listeners in registration order; List.Add keeps duplicates, so
        /// a listener registered twice is told twice, and Remove drops only one occurrence.
        /// </summary>
        List<RfidEventListener> listeners = new List<RfidEventListener>();
        /// <summary>
        /// Read each time an AccessSpec is built, so a change affects the next write only; the
        /// default is EPC.
        /// </summary>
        private MemoryBank targetMemory = MemoryBank.EPC;

        internal ImpinjRfidWriter(String hostname)
        {
            host = hostname;
            reader = new LLRPClient();

            // Open connection to the reader
            ENUM_ConnectionAttemptStatusType status;

            bool opened;
            try
            {
                // Timeout of 5000 ms; this open only proves that the host accepts an LLRP
                // connection, so a constructed writer has reached the reader at least once.
                opened = reader.Open(host, 5000, out status);
            }
            catch (Exception open_ex)
            {
                throw new ReaderConnectionException(open_ex.Message);
            }

            // Open can return false or a non-success status without throwing, so both must be
            // checked.
            if (!opened || status != ENUM_ConnectionAttemptStatusType.Success)
            {
                String msg = "Unable to connect to the device at: " + host;
                throw new ReaderConnectionException(msg);
            }

            // Close this connection so we can reuse the socket
            reader.Close();

            // Subscribed once here, so every later RO_ACCESS_REPORT from this client, for any
            // write, goes to this handler.
            reader.OnRoAccessReportReceived += new delegateRoAccessReport(reader_OnRoAccessReportReceived);

        }
        /// <summary>
        /// Listeners are called from the report callback, not from writeDataToTag.
        /// </summary>
        public void registerListener(RfidEventListener listener)
        {
            listeners.Add(listener);
        }

        public void removeListener(RfidEventListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// The transmit power comes from setReaderConfigWriting.xml, which every write sends.
        /// </summary>
        public void setPower(int power)
        {
            return;
        }

        public void setTargetMemoryBank(MemoryBank targetMemory)
        {
            this.targetMemory = targetMemory;
        }
        
        /// <summary>
        /// Returns true once START_ROSPEC succeeds, which means the write was requested, not that
        /// it happened; the outcome reaches listeners later through
        /// reader_OnRoAccessReportReceived. The order matters: each spec is added disabled and must
        /// exist before it is enabled, and the AccessSpec acts only on tags that the started ROSpec
        /// inventories.
        /// </summary>
        public bool writeDataToTag(String tagID)
        {
            ENUM_ConnectionAttemptStatusType status;
            bool connection;
            // Opens only when the client is not already connected, so a connection still open from
            // an earlier call is reused; the report callback closes it after each result.
            try
            {
                // Connect to the reader using the default port 5084
                if (!reader.IsConnected) connection = reader.Open(host, 5000, out status);
            }
            catch (Exception open_ex)
            {
                throw new ReaderConnectionException(open_ex.Message);
            }
            // Any exception from a step, including a ReaderConnectionException that the step threw
            // itself, is rethrown as a new ReaderConnectionException with the same message.
            try
            {
                // Construct and send the required messages to the reader
                // to setup the scanning
                // Reference: EPCGlobal LLRP Specification
                deleteRoSpec();

                // A spec left by a write that met no tag would otherwise refuse this write's spec.
                deleteAccessSpec();

                enableImpinjExtensions();

                // Sent on every write, so any change to setReaderConfigWriting.xml applies from
                // the next call without restarting.
                setReaderConfig();

                addRoSpec();

                enableRoSpec();

                addAccessSpecForWriting(tagID);

                enableAccessSpec();

                // Started last so the AccessSpec is already enabled when the first tags are
                // inventoried.
                startRoSpec();

            }
            catch (Exception run_ex)
            {
                // Ensure we always exit cleanly
                throw new ReaderConnectionException(run_ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Parses the ROSpec from inline XML and sends it with a 12000 ms timeout; a failure
        /// status, an error message and a timeout each close the connection, clear scanning and
        /// throw.
        /// </summary>
        private void addRoSpec()
        {
            Message addROSpec = extractAddRoSpecMsgFromXml();
            MSG_ADD_ROSPEC addRs = (MSG_ADD_ROSPEC)addROSpec;

            MSG_ERROR_MESSAGE error_msg;
            MSG_ADD_ROSPEC_RESPONSE rsp = reader.ADD_ROSPEC(addRs, out error_msg, 12000);
            if (rsp != null)
            {
                if (rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error_msg != null)
            {
                Console.WriteLine(error_msg.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                Console.WriteLine("ADD_ROSPEC Command Timed out\n");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("ADD_ROSPEC Command Timed out");
            }
        }

        /// <summary>
        /// Builds the AccessSpec for one Gen2 write of tagID and adds it in the Disabled state;
        /// enableAccessSpec then turns it on.
        /// </summary>
        private void addAccessSpecForWriting(String tagID)
        {
            /* Construct and send the ADD ACCESS SPEC message to the reader */
            MSG_ERROR_MESSAGE error_msg;

            MSG_ADD_ACCESSSPEC addACCESSSPEC = new MSG_ADD_ACCESSSPEC();
            addACCESSSPEC.AccessSpec = new PARAM_AccessSpec();
            addACCESSSPEC.AccessSpec.AccessSpecID = ACCESS_SPEC_ID; // arbitrary ID
            addACCESSSPEC.AccessSpec.AntennaID = 0; // 0 --> ALL ANTENNAS
            addACCESSSPEC.AccessSpec.ProtocolID = ENUM_AirProtocols.EPCGlobalClass1Gen2;
            addACCESSSPEC.AccessSpec.CurrentState = ENUM_AccessSpecState.Disabled;
            addACCESSSPEC.AccessSpec.ROSpecID = 0; // 0--> apply to ALL ROSPEC

            // Trigger a stop to occur after 1 Tag Access
            addACCESSSPEC.AccessSpec.AccessSpecStopTrigger = new PARAM_AccessSpecStopTrigger();
            addACCESSSPEC.AccessSpec.AccessSpecStopTrigger.AccessSpecStopTrigger = ENUM_AccessSpecStopTriggerType.Operation_Count;
            // With Operation_Count and a value of 1, the spec ends after one tag access, so each
            // call makes a single write, followed by the report sent at End_of_AccessSpec.
            addACCESSSPEC.AccessSpec.AccessSpecStopTrigger.OperationCountValue = 1; // 1 => 1 time, 2 => 2 times...

            addACCESSSPEC.AccessSpec.AccessCommand = new PARAM_AccessCommand();
            addACCESSSPEC.AccessSpec.AccessCommand.AirProtocolTagSpec = new UNION_AirProtocolTagSpec();

            PARAM_C1G2TagSpec epcTagSpec = new PARAM_C1G2TagSpec();

            epcTagSpec.C1G2TargetTag = new PARAM_C1G2TargetTag[1];
            epcTagSpec.C1G2TargetTag[0] = new PARAM_C1G2TargetTag();
            epcTagSpec.C1G2TargetTag[0].Match = true;
            // Bank 1 is the EPC bank in Gen2, so the target tag filter applies to EPC memory
            // starting at bit 0; no mask or match data is set on it.
            epcTagSpec.C1G2TargetTag[0].MB = new TwoBits(1);
            epcTagSpec.C1G2TargetTag[0].Pointer = 0; // Must be 0 for Gen2 EPC

            addACCESSSPEC.AccessSpec.AccessCommand.AirProtocolTagSpec.Add(epcTagSpec);

            addACCESSSPEC.AccessSpec.AccessCommand.AccessCommandOpSpec = new UNION_AccessCommandOpSpec();
            PARAM_C1G2Write writeOp = new PARAM_C1G2Write();
            writeOp.AccessPassword = 0; // pwd for the tag (if it is password protected)
            writeOp.MB = new TwoBits((ushort)targetMemory); // 01 -> EPC unless setTargetMemoryBank chose another bank
            writeOp.OpSpecID = 2222; // ID for this operation
            // In the Gen2 EPC bank, word 0 holds the CRC and word 1 the PC, so word 2 is where the
            // EPC starts and a write to the EPC bank replaces the EPC itself.
            writeOp.WordPointer = 2;
            String hexed_tag = tagID;
            // Pads on the right to 32 hex digits, which FromHexString turns into 8 words; for
            // example "ABC" becomes "ABC" followed by 29 zeros. A string already 32 or more
            // characters long is left unchanged.
            hexed_tag = hexed_tag.PadRight(32, '0');
            Console.WriteLine("[Nconnect] Attempting to write data to tag: '" + hexed_tag + "'");
            writeOp.WriteData = UInt16Array.FromHexString(hexed_tag); // write 8 words (128 bits) - the actual tag data to be writen
            
            addACCESSSPEC.AccessSpec.AccessCommand.AccessCommandOpSpec.Add(writeOp);


            addACCESSSPEC.AccessSpec.AccessReportSpec = new PARAM_AccessReportSpec();
            // End_of_AccessSpec makes the reader send the RO_ACCESS_REPORT when the single
            // operation ends, and reader_OnRoAccessReportReceived consumes that report.
            addACCESSSPEC.AccessSpec.AccessReportSpec.AccessReportTrigger = ENUM_AccessReportTriggerType.End_of_AccessSpec;

            // A response whose LLRPStatus is not success throws, as do an error message and a
            // timeout.
            MSG_ADD_ACCESSSPEC_RESPONSE response = reader.ADD_ACCESSSPEC(addACCESSSPEC, out error_msg, 2000);
            if (response != null)
            {
                if (response.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    throw new ReaderConnectionException(response.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error_msg != null)
            {
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                throw new ReaderConnectionException("Timeout Error.");
            }
        }

        /// <summary>
        /// The response and error message are discarded, so neither a failure status nor a 2000 ms
        /// timeout stops the write.
        /// </summary>
        private void deleteAccessSpec()
        {
            MSG_DELETE_ACCESSSPEC delete = new MSG_DELETE_ACCESSSPEC();
            delete.AccessSpecID = ACCESS_SPEC_ID;
            MSG_ERROR_MESSAGE error_msg;
            // An unknown AccessSpecID, the usual case, is no error here.
            reader.DELETE_ACCESSSPEC(delete, out error_msg, 2000);
        }

        /// <summary>
        /// Any response is accepted without looking at its LLRPStatus; only an error message or a
        /// timeout of 2000 ms throws.
        /// </summary>
        private void enableAccessSpec()
        {
             /* Construct and send the ADD ACCESS SPEC ENABLE message to the reader */

            MSG_ERROR_MESSAGE error_msg;
            MSG_ENABLE_ACCESSSPEC enbACCESSSPEC = new MSG_ENABLE_ACCESSSPEC();
            enbACCESSSPEC.AccessSpecID = ACCESS_SPEC_ID;

            MSG_ENABLE_ACCESSSPEC_RESPONSE response = reader.ENABLE_ACCESSSPEC(enbACCESSSPEC, out error_msg, 2000);
            if (response != null)
            {
            }
            else if (error_msg != null)
            {
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                throw new ReaderConnectionException("Timeout Error.");
            }
        }

        /// <summary>
        /// Sends the SET_READER_CONFIG message parsed from the file with a 12000 ms timeout;
        /// failures close the connection, clear scanning and throw, as in addRoSpec.
        /// </summary>
        private void setReaderConfig()
        {
            // Reference: EPCGlobal LLRP Specification
            // XML: setReaderConfigWriting.xml
            Message setConfigMsg = extractSetConfigMsgFromFile();

            MSG_SET_READER_CONFIG setMsg = (MSG_SET_READER_CONFIG)setConfigMsg;

            MSG_ERROR_MESSAGE error_msg;
            MSG_SET_READER_CONFIG_RESPONSE rsp =
                reader.SET_READER_CONFIG(setMsg, out error_msg, 12000);
            if (rsp != null)
            {
                if (rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(rsp.LLRPStatus.StatusCode.ToString());
                   
                }
            }
            else if (error_msg != null)
            {
                Console.WriteLine(error_msg.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                Console.WriteLine("SET_READER_CONFIG Command Timed out\n");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("SET_READER_CONFIG Command Timed out");
            }
        }

        /// <summary>
        /// The ReaderConnectionException thrown for a null or wrong-type message is also caught by
        /// the catch below, so callers always see "Unable to convert to valid XML", and the
        /// connection is closed a second time.
        /// </summary>
        private Message extractSetConfigMsgFromFile()
        {
            // Read an LLRP Message from a file in XML
            Message msg;
            ENUM_LLRP_MSG_TYPE msg_type;
            try
            {
                // A relative path, resolved against the process's current directory rather than
                // the assembly's location.
                String resource = "setReaderConfigWriting.xml";
                string file = readFile(resource);
                LLRPXmlParser.ParseXMLToLLRPMessage(file, out msg, out msg_type);
                if (msg == null || msg_type != ENUM_LLRP_MSG_TYPE.SET_READER_CONFIG)
                {
                    Console.WriteLine("Could not extract message from XML");
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException("Could not extract message from XML");
                }
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to convert to valid XML");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("Unable to convert to valid XML");
            }
            return msg;
        }

        private Message extractAddRoSpecMsgFromXml()
        {
            // Reference: EPCGlobal LLRP Specification

            Message msg;
            ENUM_LLRP_MSG_TYPE msg_type;
            try
            {
                // The start and stop triggers are Null, so the ROSpec runs only after START_ROSPEC
                // is sent and keeps running until it is stopped or deleted; AntennaIDs 0 selects
                // all antennas.
                string xmlBody = "<?xml version=\"1.0\"?><ADD_ROSPEC   xmlns=\"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0\"   xmlns:llrp=\"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0\"   xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:Impinj=\"http://developer.impinj.com/ltk/schema/encoding/xml/1.4\"  xsi:schemaLocation=\"http://www.llrp.org/ltk/schema/core/encoding/xml/1.0 http://www.llrp.org/ltk/schema/core/encoding/xml/1.0/llrp.xsd http://developer.impinj.com/ltk/schema/encoding/xml/1.4 http://developer.impinj.com/ltk/schema/encoding/xml/1.4/impinj.xsd\" MessageID=\"0\">  <ROSpec>    <ROSpecID>1111</ROSpecID>    <Priority>0</Priority>    <CurrentState>Disabled</CurrentState>    <ROBoundarySpec>      <ROSpecStartTrigger>        <ROSpecStartTriggerType>Null</ROSpecStartTriggerType>      </ROSpecStartTrigger>      <ROSpecStopTrigger>        <ROSpecStopTriggerType>Null</ROSpecStopTriggerType>        <DurationTriggerValue>0</DurationTriggerValue>      </ROSpecStopTrigger>    </ROBoundarySpec>    <AISpec>      <AntennaIDs>0</AntennaIDs>      <AISpecStopTrigger>        <AISpecStopTriggerType>Null</AISpecStopTriggerType>        <DurationTrigger>0</DurationTrigger>      </AISpecStopTrigger>      <InventoryParameterSpec>        <InventoryParameterSpecID>1234</InventoryParameterSpecID>        <ProtocolID>EPCGlobalClass1Gen2</ProtocolID>      </InventoryParameterSpec>    </AISpec>  </ROSpec></ADD_ROSPEC>";
                LLRPXmlParser.ParseXMLToLLRPMessage(xmlBody, out msg, out msg_type);
                if (msg == null || msg_type != ENUM_LLRP_MSG_TYPE.ADD_ROSPEC)
                {
                    Console.WriteLine("Could not extract message from XML");
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException("Could not extract message from XML");
                }
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to convert to valid XML");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("Unable to convert to valid XML");
            }
            return msg;
        }

        /// <summary>
        /// FileMode.Open throws if the file is missing, and extractSetConfigMsgFromFile turns that
        /// into a ReaderConnectionException.
        /// </summary>
        private static string readFile(string path)
        {
            FileStream fileStream = new FileStream(path, FileMode.Open);
            StreamReader streamReader = new StreamReader(fileStream);
            string ret_str = streamReader.ReadToEnd();
            fileStream.Close();
            return ret_str;
        }
        
        private void startRoSpec()
        {
            Console.WriteLine("Starting RoSpec\n");
            // Construct and send the START message to the reader
            MSG_START_ROSPEC start = new MSG_START_ROSPEC();
            start.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error_msg;
            MSG_START_ROSPEC_RESPONSE rsp = reader.START_ROSPEC(start, out error_msg, 12000);
            if (rsp != null)
            {
                if (rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error_msg != null)
            {
                Console.WriteLine(error_msg.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                Console.WriteLine("START_ROSPEC Command Timed out\n");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("START_ROSPEC Command Timed out");
            }
            // Reached only after a success status, so scanning becomes true only when the reader
            // has accepted the start.
            scanning = true;

        }

        /// <summary>
        /// Only an error message fails this step; a timeout with no error message lets
        /// writeDataToTag continue, and the response status is not checked.
        /// </summary>
        private void enableImpinjExtensions()
        {
            MSG_ERROR_MESSAGE error_msg;
            MSG_IMPINJ_ENABLE_EXTENSIONS enable_msg_impinj = new MSG_IMPINJ_ENABLE_EXTENSIONS();

            MSG_CUSTOM_MESSAGE impinj_rsp = reader.CUSTOM_MESSAGE((MSG_CUSTOM_MESSAGE)enable_msg_impinj, out error_msg, 8000);
            MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE temp = impinj_rsp as MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE;
            if (error_msg != null)
            {
                throw new ReaderConnectionException(error_msg.ToString());
            }
        }

        /// <summary>
        /// Removes the ROSpec with RO_SPEC_ID without checking the response status and throws
        /// nothing on an error message or timeout, so a missing spec before the first write does
        /// not stop the sequence. A response clears scanning, while an error message or timeout
        /// sets it true.
        /// </summary>
        private void deleteRoSpec()
        {
            // Construct and send the DELETE message to the reader
            MSG_DELETE_ROSPEC delete = new MSG_DELETE_ROSPEC();
            delete.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error_msg;
            MSG_DELETE_ROSPEC_RESPONSE  rsp = reader.DELETE_ROSPEC(delete, out error_msg, 12000);
            if (rsp != null)
            {
                scanning = false;
            }
            else if (error_msg != null)
            {
                scanning = true;
            }
            else
            {
                scanning = true;
            }
        }

        /// <summary>
        /// Appends a lowercase hex pair for each character's code: "AB" gives 65 and 66, so the
        /// result is "4142". A code above 255 yields more than two digits, because {0:x2} sets only
        /// a minimum width.
        /// </summary>
        public static String asciiToHex(String asciiString)
        {
            String hex = "";
            char character;
            int characterIntHolder;
            foreach (char ch in asciiString)
            {
                character = ch;
                characterIntHolder = (int)character;
                hex += String.Format("{0:x2}",
                    Convert.ToUInt32(characterIntHolder.ToString()));
            }
            return hex;
       }


        /// <summary>
        /// Moves the ROSpec out of Disabled so that START_ROSPEC can run it; a failure closes the
        /// connection, clears scanning and throws.
        /// </summary>
        private void enableRoSpec()
        {
            Console.WriteLine("Enabling RoSpec\n");
            // Construct and send the ENABLE message to the reader
            MSG_ENABLE_ROSPEC enable = new MSG_ENABLE_ROSPEC();
            enable.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error_msg;
            MSG_ENABLE_ROSPEC_RESPONSE rsp = reader.ENABLE_ROSPEC(enable, out error_msg, 12000);
            if (rsp != null)
            {
                if (rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error_msg != null)
            {
                Console.WriteLine(error_msg.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                Console.WriteLine("ENABLE_ROSPEC Command Timed out\n");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("ENABLE_ROSPEC Command Timed out");
            }
        }

        
        // Called back for RO_ACCESS_REPORT
        private void reader_OnRoAccessReportReceived(MSG_RO_ACCESS_REPORT msg)
        {
            // This runs as a library callback, so exceptions are only written to the console,
            // including the one raised by a report whose TagReportData is null.
            try
            {
                for (int i = 0; i < msg.TagReportData.Length; i++)
                {
                    int strTagInfo = processTagReportData(msg.TagReportData[i]);
                    // A value of -1 means the report held no operation result and no listener is
                    // told; 1 and 0 become true and false through Convert.ToBoolean.
                    if (strTagInfo >= 0)
                    {
                        foreach (RfidEventListener listener in listeners)
                        {
                            if (listener.isEnabled())
                            {
                                listener.handleWriteStatus(Convert.ToBoolean(strTagInfo));
                            }

                        }
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// Both branches return, so only the first operation result is read: the single digit after
        /// "&lt;NumWordsWritten&gt;" (17 characters) counts as success when it is 6 or 8. For
        /// "&lt;NumWordsWritten&gt;8&lt;/NumWordsWritten&gt;" it reads '8' and returns 1. Either
        /// way the ROSpec is deleted and the connection closed, which ends the write; with no
        /// results it returns -1 and does neither.
        /// </summary>
        private int processTagReportData(PARAM_TagReportData data)
        {
            UNION_AccessCommandOpSpecResult AccessCommandOpSpecResult = data.AccessCommandOpSpecResult;
            for (int p = 0; p < AccessCommandOpSpecResult.Count; p++)
            {
                String paramString = AccessCommandOpSpecResult[p].ToString();
                Console.WriteLine(paramString);
                paramString.IndexOf("<NumWordsWritten>");
                int writeResult = Convert.ToInt32(paramString.Substring(paramString.IndexOf("<NumWordsWritten>") + 17, 1));
                if (writeResult == 6 || writeResult == 8)
                {
                    deleteRoSpec();
                    reader.Close();
                    return 1;
                }
                else
                {
                    deleteRoSpec();
                    reader.Close();
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// A failure leaves scanning true, since the ROSpec may still be running; only a success
        /// status clears it.
        /// </summary>
        private void stopRoSpec()
        {
            Console.WriteLine("Stopping RoSpec\n");
            // Construct and send the STOP message to the reader
            MSG_STOP_ROSPEC stop = new MSG_STOP_ROSPEC();
            stop.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error_msg;
            MSG_STOP_ROSPEC_RESPONSE rsp = reader.STOP_ROSPEC(stop, out error_msg, 12000);
            if (rsp != null)
            {
                if (rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = true;
                    throw new ReaderConnectionException(rsp.LLRPStatus.StatusCode.ToString());
                }
                scanning = false;
            }
            else if (error_msg != null)
            {
                Console.WriteLine(error_msg.ToString());
                reader.Close();
                scanning = true;
                throw new ReaderConnectionException(error_msg.ToString());
            }
            else
            {
                Console.WriteLine("STOP_ROSPEC Command Timed out\n");
                reader.Close();
                scanning = true;
                throw new ReaderConnectionException("STOP_ROSPEC Command Timed out"); 
            }
        }
    }
}
