/*
 * Drives an LLRP network reader through LLRPClient. The constructor opens and then closes one
 * connection to prove the host answers. startScan then reconnects, enables Impinj extensions and
 * applies a reader configuration. It next clears the ROSpecs on the reader, then adds, enables and
 * starts one ROSpec parsed from embedded XML. Once that spec runs, each RO access report is
 * turned, tag by tag, into TagData and handed with the host name to every enabled listener. The
 * command helpers share the connection and the scanning flag; most of them close the connection,
 * clear the flag and throw ReaderConnectionException when a command fails, returns an error or
 * times out.
 */
using Fensanix;
using Org.LLRP.LTK.LLRPV1;
using Org.LLRP.LTK.LLRPV1.Impinj;
using Org.LLRP.LTK.LLRPV1.DataType;
using System;
using System.IO;
using System.Collections.Generic;

namespace Fensanix
{
    class ImpinjRfidReader :RfidReader
    {
        // Data Members 
        private static UInt32 RO_SPEC_ID = 1111;
        /// <summary>
        /// Set to true only after START_ROSPEC succeeds; failures in most helpers clear it, and any
        /// response to DISABLE or DELETE also clears it, so isScanning reports the last ROSpec
        /// outcome rather than polling the reader.
        /// </summary>
        private bool scanning ;

        /// <summary>
        /// One LLRPClient serves the whole object and is opened and closed repeatedly rather than
        /// recreated, so every method and event subscription works on the same client.
        /// </summary>
        private LLRPClient reader;
        /// <summary>
        /// Replaced by a fresh copy on each register or remove instead of being changed in place,
        /// so a report already being dispatched keeps iterating the list it started with.
        /// </summary>
        private List<RfidEventListener> listeners = new List<RfidEventListener>();
        /// <summary>
        /// Address given to every Open call and passed to listeners as the source of each tag.
        /// </summary>
        private string host;

        
        //Constructors
        internal ImpinjRfidReader(string host)
        {
            this.host = host;
            reader = new LLRPClient();
            ENUM_ConnectionAttemptStatusType status;
            bool connected;

            // Opening here only checks that the host answers; the connection is closed again
            // below, so connect, isConnected or startScan must open it before any command is sent.
            try
            {
                connected = reader.Open(host, 5000, out status);
            }
            catch (Exception ex)
            {
                // Any exception from Open is rethrown as ReaderConnectionException carrying only
                // its message, so callers handle a single exception type.
                throw new ReaderConnectionException(ex.Message);
            }

            // Both checks are needed: Open can return false, and a true result still counts as a
            // failure unless the status is Success.
            if (!connected || status != ENUM_ConnectionAttemptStatusType.Success)
            {
                throw new ReaderConnectionException("Unable to connect to the device at: "+host);
            }

            // The object therefore leaves the constructor disconnected.
            reader.Close();
        
        }

        //Methods
        public Boolean connect()
        {
            // Returns true or throws; a failed attempt never yields false. It opens
            // unconditionally, without the IsConnected check that startScan makes.
            ENUM_ConnectionAttemptStatusType status;
            bool connected;
           
            try
            {
                connected = reader.Open(host, 5000, out status);
            }
            catch (Exception ex)
            {
                throw new ReaderConnectionException(ex.Message);
            }

            if (!connected || status != ENUM_ConnectionAttemptStatusType.Success)
            {
                throw new ReaderConnectionException("Unable to connect to the device at: " + host);
            }

            return true;
        }

        public Boolean disconnect(){
            throw new NotImplementedException();
        }
        public Boolean isConnected(){
           
            // Has a side effect: when the client is not connected it tries to open a connection
            // and returns that attempt's result, so true can mean it has just connected. The
            // status is not checked here, and any exception counts as not connected.
            bool result;
            ENUM_ConnectionAttemptStatusType status = ENUM_ConnectionAttemptStatusType.Failed_A_Client_Initiated_Connection_Already_Exists;

            try
            {
                if (!reader.IsConnected)
                {
                    result  = reader.Open(host, 5000, out status);
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public void setPower(int power)
        {
            throw new NotImplementedException();
        }

        public Boolean startScan()
        {

            ENUM_ConnectionAttemptStatusType status = ENUM_ConnectionAttemptStatusType.Failed_A_Client_Initiated_Connection_Already_Exists;
            bool result = false;

            try
            {
                result = reader.IsConnected;
                if (!result)
                {
                    result = reader.Open(host, 5000, out status);
                }
                else
                {
                    // An already open connection is treated as a successful attempt, so the check
                    // below passes without reopening.
                    result = true;
                    status = ENUM_ConnectionAttemptStatusType.Success;
                }
                
            }
            catch (Exception ex)
            {
                throw new ReaderConnectionException(ex.Message);
            }

            // Fails when Open returned false or reported any status other than Success.
            if (!(result && status == ENUM_ConnectionAttemptStatusType.Success))
            {
                throw new ReaderConnectionException("Unable to connect to the device at: " + host);
            }

            // Order matters. Extensions come before the configuration that carries Impinj
            // parameters. Disable and delete use ID 0 to clear every ROSpec, so adding ID 1111
            // cannot collide with a leftover spec. The added spec arrives Disabled, so it must be
            // enabled before it can start. Every step except disable and delete throws on failure,
            // and the later steps are not run.
            enableImpinjExtensions();
            setReaderConfig();
            disableRoSpec();
            deleteRoSpec();
            addRoSpec();
            enableRoSpec();
            startRoSpec();

            // Removing before adding keeps one subscription per handler even when startScan runs
            // again on the same client; removing a handler that was never added does nothing. The
            // handlers are attached only after the ROSpec has started.
            reader.OnReaderEventNotification -= new delegateReaderEventNotification(reader_OnReaderEventNotification);
            reader.OnRoAccessReportReceived -= new delegateRoAccessReport(reader_OnRoAccessReportReceived);
            reader.OnReaderEventNotification += new delegateReaderEventNotification(reader_OnReaderEventNotification);
            reader.OnRoAccessReportReceived += new delegateRoAccessReport(reader_OnRoAccessReportReceived);

            // Reached only when every throwing step succeeded; failures come out as exceptions,
            // never as false.
            return true;
        }

        private void startRoSpec()
        {
            // Start the ROSpec
            Console.WriteLine("Starting RoSpec\n");
            MSG_START_ROSPEC start_ro = new MSG_START_ROSPEC();
            start_ro.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error;
            // Each LLRP command can end three ways: a response whose status may not be Success, an
            // error message with no response, or neither once the wait runs out. Every failure
            // path closes the connection and clears scanning before it throws.
            MSG_START_ROSPEC_RESPONSE start_ro_rsp = reader.START_ROSPEC(start_ro, out error, 12000); // 12 sec timeout
            if (start_ro_rsp != null)
            {
                // A response can arrive carrying a failure status, so the status code is checked,
                // not just the presence of the response.
                if (start_ro_rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    // The reader failed to start the ROSpec.
                    Console.WriteLine(start_ro_rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(start_ro_rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error != null)
            {
                Console.WriteLine(error.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error.ToString());
            }
            else
            {
                Console.WriteLine("START_ROSPEC Command Timed out\n");
                // The command timed out.
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("START_ROSPEC Command Timed out");

            }

            // Set only here, after the reader has accepted START_ROSPEC.
            scanning = true;
        }

        private void enableRoSpec()
        {
            // Enable the ROSpec
            Console.WriteLine("Enabling RoSpec\n");
            MSG_ENABLE_ROSPEC enable_ro = new MSG_ENABLE_ROSPEC();
            enable_ro.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error;
            // Required because the ADD_ROSPEC XML creates the spec in the Disabled state; failures
            // are handled the same way as in startRoSpec.
            MSG_ENABLE_ROSPEC_RESPONSE enable_ro_rsp = reader.ENABLE_ROSPEC(enable_ro, out error, 12000); // 12 sec timeout
            if (enable_ro_rsp != null)
            {
                if (enable_ro_rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    // The reader failed to enable the ROSpec.
                    Console.WriteLine(enable_ro_rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(enable_ro_rsp.LLRPStatus.StatusCode.ToString());

                }

            }
            else if (error != null)
            {
                Console.WriteLine(error.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error.ToString());
            }
            else
            {
                Console.WriteLine("ENABLE_ROSPEC Command Timed out\n");
                // The command timed out.
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("ENABLE_ROSPEC Command Timed out");
            }
        }

        private void addRoSpec()
        {
            //Extract parameters to send to the reader
            Message add_rospec_msg = extractAddRoSpecMsgFromXml();
            // The cast holds because extractAddRoSpecMsgFromXml throws unless the parsed type is
            // ADD_ROSPEC.
            MSG_ADD_ROSPEC add_rospec = (MSG_ADD_ROSPEC)add_rospec_msg;

            // Send the add rospec to the reader
            MSG_ERROR_MESSAGE error;
            // Handles a failure status, a returned error and a timeout the same way as
            // startRoSpec.
            MSG_ADD_ROSPEC_RESPONSE add_rospec_rsp = reader.ADD_ROSPEC(add_rospec, out error, 12000); // 12 sec timeout
            if (add_rospec_rsp != null)
            {
                if (add_rospec_rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    Console.WriteLine(add_rospec_rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(add_rospec_rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error != null)
            {
                Console.WriteLine(error.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error.ToString());
            }
            else
            {
                Console.WriteLine("ADD_ROSPEC Command Timed out\n");
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("ADD_ROSPEC Command Timed out");
            }
        }

        private Message extractAddRoSpecMsgFromXml()
        {
            Message msg;
            ENUM_LLRP_MSG_TYPE msg_type=0;
            
            msg = null;

            try
            {
                // Defines ROSpec 1111 with Null start and stop triggers, so under LLRP it runs
                // only when START_ROSPEC is sent and keeps running until it is stopped or
                // disabled. AntennaIDs 0 selects every antenna, and the inventory uses the EPC
                // Class 1 Gen 2 protocol.
                String add_rospec_xml_string = @"<?xml version=""1.0""?><ADD_ROSPEC   xmlns=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0""   xmlns:llrp=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0""   xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:Impinj=""http://developer.impinj.com/ltk/schema/encoding/xml/1.4""  xsi:schemaLocation=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0 http://www.llrp.org/ltk/schema/core/encoding/xml/1.0/llrp.xsd http://developer.impinj.com/ltk/schema/encoding/xml/1.4 http://developer.impinj.com/ltk/schema/encoding/xml/1.4/impinj.xsd"" MessageID=""0"">  <ROSpec>    <ROSpecID>1111</ROSpecID>    <Priority>0</Priority>    <CurrentState>Disabled</CurrentState>    <ROBoundarySpec>      <ROSpecStartTrigger>        <ROSpecStartTriggerType>Null</ROSpecStartTriggerType>      </ROSpecStartTrigger>      <ROSpecStopTrigger>        <ROSpecStopTriggerType>Null</ROSpecStopTriggerType>        <DurationTriggerValue>0</DurationTriggerValue>      </ROSpecStopTrigger>    </ROBoundarySpec>    <AISpec>      <AntennaIDs>0</AntennaIDs>      <AISpecStopTrigger>        <AISpecStopTriggerType>Null</AISpecStopTriggerType>        <DurationTrigger>0</DurationTrigger>      </AISpecStopTrigger>      <InventoryParameterSpec>        <InventoryParameterSpecID>1234</InventoryParameterSpecID>        <ProtocolID>EPCGlobalClass1Gen2</ProtocolID>      </InventoryParameterSpec>    </AISpec>  </ROSpec></ADD_ROSPEC>";

                LLRPXmlParser.ParseXMLToLLRPMessage(add_rospec_xml_string, out msg, out msg_type);


                // Parsing can succeed yet produce a different message type; this check keeps the
                // cast in addRoSpec from failing.
                if (msg == null || msg_type != ENUM_LLRP_MSG_TYPE.ADD_ROSPEC)
                {
                    Console.WriteLine("Could not extract message from XML");
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException("Could not extract message from XML");
                }
            }
            catch
            {
                // The bare catch also catches the exception thrown just above, so a wrong message
                // type also reaches the caller as this "Unable to convert" exception; in both
                // cases the connection is closed first.
                Console.WriteLine("Unable to convert to valid XML");

                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("Unable to convert to valid XML");
            }

            return msg;
        }

        private void setReaderConfig()
        {
            //Extract parameters to send to the reader
            Message set_config_msg = extractSetConfigMsgFromFile();
            // The cast holds because the extractor throws unless the parsed type is
            // SET_READER_CONFIG.
            MSG_SET_READER_CONFIG set_config_msg_from_xml = (MSG_SET_READER_CONFIG)set_config_msg;

            // Send the set_config message
            MSG_SET_READER_CONFIG_RESPONSE set_config_rsp;
            MSG_ERROR_MESSAGE error = null;
            // A non-Success status, a returned error or a timeout each close the connection, clear
            // scanning and throw, as with the ROSpec commands.
            set_config_rsp= reader.SET_READER_CONFIG(set_config_msg_from_xml, out error, 12000);

            //Check response for errors
            if (set_config_rsp != null)
            {
                if (set_config_rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    //The reader failed to apply the configuration.
                    Console.WriteLine(set_config_rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = false;
                    throw new ReaderConnectionException(set_config_rsp.LLRPStatus.StatusCode.ToString());
                }
            }
            else if (error != null)
            {
                Console.WriteLine(error.ToString());
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException(error.ToString());
            }
            else
            {
                Console.WriteLine("SET_READER_CONFIG Command Timed out\n");
                //The command timed out.
                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("SET_READER_CONFIG Command Timed out");
            }
        }

        private Message extractSetConfigMsgFromFile()
        {
            Message msg;
            ENUM_LLRP_MSG_TYPE msg_type=0;
            
            msg = null;

            try
            {
                // Asks for a report after every single tag (Upon_N_Tags with N of 1), so the
                // report handler fires once per tag. It also enables the antenna ID and peak RSSI
                // in each report; processTagReportData reads both, so turning them off would leave
                // those parameters missing.
                String set_reader_config_xml_string = @"<?xml version=""1.0"" encoding=""utf-8"" ?><SET_READER_CONFIG   xmlns=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0""   xmlns:llrp=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0""   xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""     xmlns:Impinj=""http://developer.impinj.com/ltk/schema/encoding/xml/1.0""  xsi:schemaLocation=""http://www.llrp.org/ltk/schema/core/encoding/xml/1.0 http://www.llrp.org/ltk/schema/core/encoding/xml/1.0/llrp.xsd http://developer.impinj.com/ltk/schema/encoding/xml/1.4 http://developer.impinj.com/ltk/schema/encoding/xml/1.4/impinj.xsd""  MessageID=""0"">    <ResetToFactoryDefault>false</ResetToFactoryDefault>    <AntennaConfiguration>        <AntennaID>0</AntennaID>        <!-- we will over-write the transmit power in our code -->        <RFTransmitter>            <HopTableID>1</HopTableID>            <ChannelIndex>1</ChannelIndex>            <TransmitPower>87</TransmitPower>        </RFTransmitter>        <C1G2InventoryCommand>            <TagInventoryStateAware>false</TagInventoryStateAware>            <C1G2RFControl>                <!--Set mode to Gen2 DRM AutoSet Mode Tari is ignored -->                <ModeIndex>1000</ModeIndex>                <Tari>0</Tari>            </C1G2RFControl>            <C1G2SingulationControl>                <!--Need Dual-target for Tag Direction, so use session 2 -->                <Session>2</Session>                <TagPopulation>32</TagPopulation>                <TagTransitTime>0</TagTransitTime>            </C1G2SingulationControl>            <Impinj:ImpinjInventorySearchMode xmlns=""http://developer.impinj.com/ltk/schema/encoding/xml/1.4"">                <!--Need Dual-target for Tag Direction-->                <InventorySearchMode>Dual_Target</InventorySearchMode>            </Impinj:ImpinjInventorySearchMode>            <!--Enable Low Duty Cycle when no tags are seen for 10 seconds.  Check antennas every 200 msec -->            <Impinj:ImpinjLowDutyCycle xmlns=""http://developer.impinj.com/ltk/schema/encoding/xml/1.4"">                <LowDutyCycleMode>Enabled</LowDutyCycleMode>                <EmptyFieldTimeout>10000</EmptyFieldTimeout>                <FieldPingInterval>200</FieldPingInterval>            </Impinj:ImpinjLowDutyCycle>        </C1G2InventoryCommand>    </AntennaConfiguration>    <ROReportSpec>        <ROReportTrigger>Upon_N_Tags_Or_End_Of_ROSpec</ROReportTrigger>        <N>1</N>        <!--Have to report every tag when tag direction is enabled -->        <TagReportContentSelector>            <EnableROSpecID>1</EnableROSpecID>            <EnableSpecIndex>1</EnableSpecIndex>            <EnableInventoryParameterSpecID>1</EnableInventoryParameterSpecID>            <EnableAntennaID>1</EnableAntennaID>            <EnableChannelIndex>1</EnableChannelIndex>            <EnablePeakRSSI>1</EnablePeakRSSI>            <EnableFirstSeenTimestamp>1</EnableFirstSeenTimestamp>            <EnableLastSeenTimestamp>1</EnableLastSeenTimestamp>            <EnableTagSeenCount>1</EnableTagSeenCount>            <EnableAccessSpecID>1</EnableAccessSpecID>            <C1G2EPCMemorySelector>                <EnableCRC>0</EnableCRC>                <EnablePCBits>0</EnablePCBits>            </C1G2EPCMemorySelector>        </TagReportContentSelector>        <!-- Don't need any extra tag information beyond EPC -->        <!-- NOTE:  Tag Direction does not work on all speedway readers             Enable only for Revolution.  This parameter will be added              conditionally in the code -->        <!--<Impinj:ImpinjTagDirectionReporting xmlns=""http://developer.impinj.com/ltk/schema/encoding/xml/1.0"">            <EnableTagDirection>true</EnableTagDirection>            <AntennaConfiguration>Dual_Antenna</AntennaConfiguration>        </Impinj:ImpinjTagDirectionReporting>-->    </ROReportSpec></SET_READER_CONFIG>";

                LLRPXmlParser.ParseXMLToLLRPMessage(set_reader_config_xml_string, out msg, out msg_type);

                // Same type check as for ADD_ROSPEC, which keeps the cast in setReaderConfig
                // valid.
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
                // This catch also traps the type-mismatch exception thrown above, so both failures
                // reach the caller with this message.
                Console.WriteLine("Unable to convert to valid XML");

                reader.Close();
                scanning = false;
                throw new ReaderConnectionException("Unable to convert to valid XML");
            }
            return msg;
        }

        private static string readFile(string path)
        {
            FileStream stream = new FileStream(path, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            string contents = reader.ReadToEnd();
            stream.Close();

            return contents;
        }

        private void enableImpinjExtensions()
        {
            // First, we enable Impinj extensions.

            MSG_ERROR_MESSAGE oError;
            MSG_IMPINJ_ENABLE_EXTENSIONS enableCustomMessage = new MSG_IMPINJ_ENABLE_EXTENSIONS();

            // Uses its own wait of 8000. Only a returned error message throws here, and it does so
            // without closing the connection; a timeout, or a response carrying a failed status,
            // passes silently and startScan continues.
            MSG_CUSTOM_MESSAGE response = reader.CUSTOM_MESSAGE((MSG_CUSTOM_MESSAGE)enableCustomMessage, out oError, 8000);
            MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE customResponse = response as MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE;

            if (oError != null)
            {
                throw new ReaderConnectionException(oError.ToString());
            }
        }

        public Boolean stopScan()
        {
            // Does nothing when the client is not connected, and returns true either way. Under
            // LLRP, disabling an active ROSpec also stops it, so no STOP_ROSPEC is sent. The
            // handlers are detached before closing, so no reports are dispatched after the stop.
            if(reader.IsConnected)
            {
                disableRoSpec();
                deleteRoSpec();
  
                reader.OnReaderEventNotification -= new delegateReaderEventNotification(reader_OnReaderEventNotification);
                reader.OnRoAccessReportReceived -= new delegateRoAccessReport(reader_OnRoAccessReportReceived);
                reader.Close();
            }
           
            return true;
        }

        private void disableRoSpec()
        {
            // Disable the ROSpec

            MSG_DISABLE_ROSPEC disable_ro = new MSG_DISABLE_ROSPEC();
            // Under LLRP, ID 0 addresses every ROSpec on the reader, not only RO_SPEC_ID.
            disable_ro.ROSpecID = 0;
            MSG_ERROR_MESSAGE oError = new MSG_ERROR_MESSAGE();
            MSG_DISABLE_ROSPEC_RESPONSE disable_ro_rsp;
            if (reader == null)
                Console.WriteLine("Reader is null");

            // Never throws on a failed command. Any response clears scanning without its status
            // code being read; an error or a timeout sets scanning to true, and the caller carries
            // on.
            disable_ro_rsp = reader.DISABLE_ROSPEC(disable_ro, out oError, 12000); // 12 sec timeout

            if (disable_ro_rsp != null)
            {
                scanning = false;
            }
            else if (oError != null)
            {
                scanning = true;
            }
            else
            {
                scanning = true;
            }
        }

        private void deleteRoSpec()
        {
            // Delete the ROSpec.

            MSG_DELETE_ROSPEC delete_ro = new MSG_DELETE_ROSPEC();
            delete_ro.ROSpecID = 0;  // all rospecs
            MSG_ERROR_MESSAGE oError = new MSG_ERROR_MESSAGE(); 
            MSG_DELETE_ROSPEC_RESPONSE delete_ro_rsp;
            if (reader == null)
                Console.WriteLine("Reader is null");

            // Handled as in disableRoSpec: no exception, scanning false on any response and true
            // on an error or timeout. Running it before addRoSpec removes a spec with ID 1111 left
            // on the reader.
            delete_ro_rsp = reader.DELETE_ROSPEC(delete_ro, out oError, 12000); // 12 sec timeout

            if (delete_ro_rsp != null)
            {
                scanning = false;
            }
            else if (oError != null)
            {
                scanning = true;
            }
            else
            {
                scanning = true;
            }
        }

        private void stopRoSpec()
        {
            // Stop the ROSpec
            Console.WriteLine("Stopping RoSpec\n");
            MSG_STOP_ROSPEC stop_ro = new MSG_STOP_ROSPEC();
            stop_ro.ROSpecID = RO_SPEC_ID;
            MSG_ERROR_MESSAGE error;
            MSG_STOP_ROSPEC_RESPONSE stop_ro_rsp = reader.STOP_ROSPEC(stop_ro, out error, 12000); // 12 sec timeout
            if (stop_ro_rsp != null)
            {
                if (stop_ro_rsp.LLRPStatus.StatusCode != ENUM_StatusCode.M_Success)
                {
                    // The reader failed to stop the ROSpec.
                    Console.WriteLine(stop_ro_rsp.LLRPStatus.StatusCode.ToString());
                    reader.Close();
                    scanning = true;
                    throw new ReaderConnectionException(stop_ro_rsp.LLRPStatus.StatusCode.ToString());
                }
                scanning = false;
            }
            else if (error != null)
            {
                Console.WriteLine(error.ToString());
                reader.Close();
                scanning = true;
                throw new ReaderConnectionException(error.ToString());
            }
            else
            {
                Console.WriteLine("STOP_ROSPEC Command Timed out\n");
                // The command timed out.
                reader.Close();
                scanning = true;
                throw new ReaderConnectionException("STOP_ROSPEC Command Timed out");
            }
        }


        public Boolean isScanning(){
        return scanning;
        }

        public void registerListener(RfidEventListener listener)
        {
            // Copy-on-write: a dispatch loop that is iterating the old list is not disturbed and
            // raises no collection-modified exception. Duplicates are kept, so a listener
            // registered twice receives each tag twice.
            List<RfidEventListener> updated = new List<RfidEventListener>(listeners);
            updated.Add(listener);
            listeners = updated;
        }

        public void removeListener(RfidEventListener listener)
        {
            List<RfidEventListener> updated = new List<RfidEventListener>(listeners);
            // List.Remove drops only the first matching entry and ignores a listener that is not
            // present.
            updated.Remove(listener);
            listeners = updated;
        }

        private void reader_OnReaderEventNotification(MSG_READER_EVENT_NOTIFICATION msg)
        {
            try
            {
                foreach (RfidEventListener listener in listeners)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        private void reader_OnRoAccessReportReceived(MSG_RO_ACCESS_REPORT msg)
        {
            try
            {
                // If TagReportData is null, the Length access throws into the catch below and
                // nothing is dispatched.
                for (int i = 0; i < msg.TagReportData.Length; i++)
                {
                    // An exception for one tag, such as a missing parameter or an unexpected EPC
                    // type, ends the loop, so later tags in the same report are not delivered.
                    TagData tagData = processTagReportData(msg.TagReportData[i]);
                    // Iterates the listener list as it stood when the loop began; a listener whose
                    // isEnabled returns false is skipped, not removed.
                    foreach(RfidEventListener listener in this.listeners){
                        if (listener.isEnabled())
                        {
                            // Passes the parsed peak RSSI as the distance argument and this
                            // reader's host as the source.
                            listener.handleData(tagData.getTagID(), tagData.getAntennaID(), tagData.getScanDistance(), host);
                        }
                        }
                       
                    
                }

            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console; they do not reach the listeners'
                // handleError, and the handler never throws back into LLRPClient.
                Console.WriteLine(ex.Message);
            }
        }

        private TagData processTagReportData(PARAM_TagReportData data)
        {
            string epcHex = "";
            int antennaId =0;
      
            string rssi;
            UNION_AccessCommandOpSpecResult accessCommandOpSpecResult;

            int scanDistance = 0;

            // With no EPC parameter, the tag ID stays empty. Only the first EPC parameter is used:
            // a 96-bit EPC, or else EPCData, so any other parameter type makes the cast throw.
            if (data.EPCParameter.Count > 0)
            {
                if (data.EPCParameter[0].GetType() == typeof(PARAM_EPC_96))
                    epcHex = ((PARAM_EPC_96)data.EPCParameter[0]).EPC.ToHexString();
                else // other type  EPCData
                    epcHex = ((PARAM_EPCData)data.EPCParameter[0]).EPC.ToHexString();
            }

            // AntennaID and PeakRSSI are present because the reader configuration enables them; if
            // either is null this line throws and the caller drops the rest of the report.
            antennaId = data.AntennaID.AntennaID;
            rssi = data.PeakRSSI.PeakRSSI.ToString();
            accessCommandOpSpecResult = data.AccessCommandOpSpecResult;

            // The distance is the peak RSSI's text form parsed back to int. For example, a reading
            // of -58 becomes scanDistance -58; no conversion to a physical distance is made.
            scanDistance = int.Parse(data.PeakRSSI.PeakRSSI.ToString());

            return new TagData( epcHex, antennaId, scanDistance);

        }
       

        public void setSession(int session)
        {
            throw new NotImplementedException();
        }

        public void setTargetMemoryBank(int targetMemory)
        {
            throw new NotImplementedException();
        }

        public void setTargetMemoryBank(MemoryBank targetMemory)
        {
            throw new NotImplementedException();
        }

        public int getBatteryLife()
        {
            throw new NotImplementedException();
        }

        public void setScanSpeed(int percentageDutyCycle)
        {
            throw new NotImplementedException();
        }


        public Boolean link()
        {
            throw new NotImplementedException();
        }

        public Boolean dislink()
        {
            throw new NotImplementedException();
        }

        // Carried over from ImpinjRfidReader.Repeat.cs, the repeat left out of the build.
        public string hostName { get { return host; } }

        /// <summary>
        /// Event handler for incoming tag data. 
        /// </summary>
        /// <param name="tagEPCCode">read tag epc</param>
        public void handleData(string tagEPCCode, int antennaID, int scanDistance, String hostName)
        {
            // Forwards to every listener whether or not it is enabled, unlike the report handler,
            // which skips disabled ones.
            foreach (RfidEventListener listener in this.listeners)
            {
                listener.handleData(tagEPCCode, antennaID, scanDistance, hostName);
            }
        }

        /// <summary>
        /// Event handler for all exceptions faced by the RFID readers.
        /// </summary>
        /// <param name="error">exception object</param>
        public void handleError(string error)
        {
            // Passes the error text to each registered listener in registration order.
            foreach (RfidEventListener listener in listeners)
            {
                listener.handleError(error);
            }
        }

        /// <summary>
        /// Handles write status
        /// </summary>
        /// <param name="writeStatus">true if write status is passed else false</param>
        public void handleWriteStatus(Boolean writeStatus)
        {
            foreach (RfidEventListener listener in this.listeners)
            {
                listener.handleWriteStatus(writeStatus);
            }
        }

        public void setEnabled(bool isEnabled)
        {
            // Sets the flag on every registered listener; the report handler checks each
            // listener's isEnabled before delivering a tag.
            foreach (RfidEventListener listener in this.listeners)
            {
                listener.setEnabled(isEnabled);
            }
        }

        public String getVirtualReaderState()
        {
            // Returns a fixed value without checking the connection.
            return "up";
        }

        public String getName()
        {
            // Same value as the hostName property.
            return this.host;
        }
    }
}
