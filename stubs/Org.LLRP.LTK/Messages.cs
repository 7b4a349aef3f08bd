// Stand-in for the LLRP Toolkit's messages and parameters (Org.LLRP.LTK.LLRPV1): only the members Fensanix calls.
// Each request goes to the reader stand-in as one text line, "<MESSAGE> <fields>"; see LLRPClient.
using System;
using System.Collections.Generic;
using System.Linq;
using Org.LLRP.LTK.LLRPV1.DataType;

namespace Org.LLRP.LTK.LLRPV1
{
    public enum ENUM_ConnectionAttemptStatusType
    {
        Success = 0,
        Failed_Reader_Initiated_Connection_Already_Exists = 1,
        Failed_A_Client_Initiated_Connection_Already_Exists = 2,
        Failed_Reason_Other_Than_A_Connection_Already_Exists = 3,
        Another_Connection_Attempted = 4
    }

    public enum ENUM_StatusCode { M_Success = 0, M_ParameterError = 100, M_FieldError = 101, M_UnsupportedMessage = 108, R_DeviceError = 401 }
    public enum ENUM_LLRP_MSG_TYPE { SET_READER_CONFIG = 3, ADD_ROSPEC = 20 }
    public enum ENUM_AirProtocols { Unspecified = 0, EPCGlobalClass1Gen2 = 1 }
    public enum ENUM_AccessSpecState { Disabled = 0, Active = 1 }
    public enum ENUM_AccessSpecStopTriggerType { Null = 0, Operation_Count = 1 }
    public enum ENUM_AccessReportTriggerType { Whenever_ROReport_Is_Generated = 0, End_of_AccessSpec = 1 }

    public class PARAM_LLRPStatus
    {
        public ENUM_StatusCode StatusCode;
        public string ErrorDescription = "";
    }

    /// <summary>A reply of the reader; LLRPStatus says whether the request was carried out.</summary>
    public class Response : Message
    {
        public PARAM_LLRPStatus LLRPStatus = new PARAM_LLRPStatus();
    }

    public class MSG_ERROR_MESSAGE : Response
    {
        public override string ToString() { return "ERROR_MESSAGE: " + LLRPStatus.StatusCode + " " + LLRPStatus.ErrorDescription; }
    }

    /// <summary>A request addressing one ROSpec (0 = all).</summary>
    public class ROSpecRequest : Message
    {
        public uint ROSpecID;
        internal override string Line { get { return GetType().Name.Substring(4) + " " + ROSpecID; } }
    }

    public class MSG_ADD_ROSPEC : ROSpecRequest { }
    public class MSG_ENABLE_ROSPEC : ROSpecRequest { }
    public class MSG_START_ROSPEC : ROSpecRequest { }
    public class MSG_STOP_ROSPEC : ROSpecRequest { }
    public class MSG_DISABLE_ROSPEC : ROSpecRequest { }
    public class MSG_DELETE_ROSPEC : ROSpecRequest { }
    public class MSG_ADD_ROSPEC_RESPONSE : Response { }
    public class MSG_ENABLE_ROSPEC_RESPONSE : Response { }
    public class MSG_START_ROSPEC_RESPONSE : Response { }
    public class MSG_STOP_ROSPEC_RESPONSE : Response { }
    public class MSG_DISABLE_ROSPEC_RESPONSE : Response { }
    public class MSG_DELETE_ROSPEC_RESPONSE : Response { }

    public class MSG_SET_READER_CONFIG : Message
    {
        internal bool ResetToFactoryDefault;
        internal override string Line { get { return "SET_READER_CONFIG " + ResetToFactoryDefault; } }
    }
    public class MSG_SET_READER_CONFIG_RESPONSE : Response { }

    /// <summary>A vendor message; the vendor's classes derive from it.</summary>
    public class MSG_CUSTOM_MESSAGE : Response
    {
        internal override string Line { get { return "CUSTOM_MESSAGE " + GetType().Name.Substring(4); } }
    }

    public class MSG_ADD_ACCESSSPEC : Message
    {
        public PARAM_AccessSpec AccessSpec;

        /// <summary>"ADD_ACCESSSPEC id bank wordPointer data operationCount" for the spec's first write.</summary>
        internal override string Line
        {
            get
            {
                // Only the spec id, the operation count and the first C1G2Write's bank, pointer
                // and data reach the reader. The tag filter, antenna, ROSpec id and report trigger
                // are dropped, whereas the toolkit encodes the whole AccessSpec.
                PARAM_C1G2Write write = AccessSpec.AccessCommand.AccessCommandOpSpec.OfType<PARAM_C1G2Write>().First();
                return "ADD_ACCESSSPEC " + AccessSpec.AccessSpecID + " " + write.MB.Value + " " + write.WordPointer + " "
                    + write.WriteData.ToHexString() + " " + AccessSpec.AccessSpecStopTrigger.OperationCountValue;
            }
        }
    }
    public class MSG_ADD_ACCESSSPEC_RESPONSE : Response { }

    public class MSG_ENABLE_ACCESSSPEC : Message
    {
        public uint AccessSpecID;
        internal override string Line { get { return "ENABLE_ACCESSSPEC " + AccessSpecID; } }
    }
    public class MSG_ENABLE_ACCESSSPEC_RESPONSE : Response { }

    public class MSG_DELETE_ACCESSSPEC : Message
    {
        public uint AccessSpecID;
        internal override string Line { get { return "DELETE_ACCESSSPEC " + AccessSpecID; } }
    }
    public class MSG_DELETE_ACCESSSPEC_RESPONSE : Response { }

    public class MSG_READER_EVENT_NOTIFICATION : Message
    {
        internal string Event = "";
    }

    /// <summary>One report from the reader, holding the tags it saw.</summary>
    public class MSG_RO_ACCESS_REPORT : Message
    {
        public PARAM_TagReportData[] TagReportData = new PARAM_TagReportData[0];
    }

    /// <summary>A message with its type (named by Fensanix's Impinj writer, which keeps one unused).</summary>
    public class LLRPMessageTypePair
    {
        public Message message;
        public ENUM_LLRP_MSG_TYPE type;
    }

    public interface IParameter { }
    public class UNION_EPCParameter : List<IParameter> { }
    public class UNION_AccessCommandOpSpecResult : List<IParameter> { }
    public class UNION_AirProtocolTagSpec : List<IParameter> { }
    public class UNION_AccessCommandOpSpec : List<IParameter> { }

    public class PARAM_TagReportData : IParameter
    {
        public UNION_EPCParameter EPCParameter = new UNION_EPCParameter();
        public PARAM_AntennaID AntennaID = new PARAM_AntennaID();
        public PARAM_PeakRSSI PeakRSSI = new PARAM_PeakRSSI();
        public UNION_AccessCommandOpSpecResult AccessCommandOpSpecResult = new UNION_AccessCommandOpSpecResult();
    }

    public class PARAM_EPC_96 : IParameter { public LLRPBitArray EPC = new LLRPBitArray(); }
    public class PARAM_EPCData : IParameter { public LLRPBitArray EPC = new LLRPBitArray(); }
    public class PARAM_AntennaID : IParameter { public ushort AntennaID; }
    public class PARAM_PeakRSSI : IParameter { public sbyte PeakRSSI; }

    /// <summary>The result of a write; ToString gives it as LLRP XML.</summary>
    public class PARAM_C1G2WriteOpSpecResult : IParameter
    {
        public ushort OpSpecID;
        public ushort NumWordsWritten;
        public string Result = "Success";

        public override string ToString()
        {
            return "<C1G2WriteOpSpecResult><Result>" + Result + "</Result><OpSpecID>" + OpSpecID
                + "</OpSpecID><NumWordsWritten>" + NumWordsWritten + "</NumWordsWritten></C1G2WriteOpSpecResult>";
        }
    }

    public class PARAM_AccessSpec
    {
        public uint AccessSpecID;
        public ushort AntennaID;
        public ENUM_AirProtocols ProtocolID;
        public ENUM_AccessSpecState CurrentState;
        public uint ROSpecID;
        public PARAM_AccessSpecStopTrigger AccessSpecStopTrigger;
        public PARAM_AccessCommand AccessCommand;
        public PARAM_AccessReportSpec AccessReportSpec;
    }

    public class PARAM_AccessSpecStopTrigger
    {
        public ENUM_AccessSpecStopTriggerType AccessSpecStopTrigger;
        public ushort OperationCountValue;
    }

    public class PARAM_AccessCommand
    {
        public UNION_AirProtocolTagSpec AirProtocolTagSpec;
        public UNION_AccessCommandOpSpec AccessCommandOpSpec;
    }

    public class PARAM_AccessReportSpec
    {
        public ENUM_AccessReportTriggerType AccessReportTrigger;
    }

    public class PARAM_C1G2TagSpec : IParameter
    {
        public PARAM_C1G2TargetTag[] C1G2TargetTag;
    }

    public class PARAM_C1G2TargetTag
    {
        public bool Match;
        public TwoBits MB;
        public ushort Pointer;
    }

    public class PARAM_C1G2Write : IParameter
    {
        public uint AccessPassword;
        public TwoBits MB;
        public ushort OpSpecID;
        public ushort WordPointer;
        public UInt16Array WriteData;
    }
}

namespace Org.LLRP.LTK.LLRPV1.Impinj
{
    public class MSG_IMPINJ_ENABLE_EXTENSIONS : MSG_CUSTOM_MESSAGE { }
    public class MSG_IMPINJ_ENABLE_EXTENSIONS_RESPONSE : MSG_CUSTOM_MESSAGE { }
}
