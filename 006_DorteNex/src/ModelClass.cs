/*
 * Plain data shapes for JSON bodies: an upload/download envelope with error details and a request
 * record, a passing-data record, a loose sales wrapper, and an issue-tracker record with its
 * status log and messages. No type has behaviour; every value is set by whatever deserializes into
 * or builds these objects.
 */
using RestSharp;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using static DorteNex.DeserializeSellatoLoyaltyViewModel;

namespace DorteNex
{
    public class RootObjectUploadDownload
    {
        public Error error { get; set; }
        public string errorMsg { get; set; }
        public DownloadData downloadData { get; set; }

    }
    /// <summary>
    /// Carries numeric ids plus ten untyped string slots, reqparam1 to reqparam10; date and time
    /// are kept as text, so no format is enforced here.
    /// </summary>
    public class DownloadData
    {
        public int userId { get; set; }
        public int requestType { get; set; }
        public int requestId { get; set; }
        public string reqparam1 { get; set; }
        public string reqparam2 { get; set; }
        public string reqparam3 { get; set; }
        public string reqparam4 { get; set; }
        public string reqparam5 { get; set; }
        public string reqparam6 { get; set; }
        public string reqparam7 { get; set; }
        public string reqparam8 { get; set; }
        public string reqparam9 { get; set; }
        public string reqparam10 { get; set; }
        public string date { get; set; }
        public string time { get; set; }
    }
    public class Error
    {
        public string errorMsg { get; set; }
        public string errorCode { get; set; }
    }
    public class downloadPassingData
    {
        public string errorMsg { get; set; }
        public int passingType { get; set; }
        public int passedBy { get; set; }
        public string passsedDate { get; set; }
        public int ownCode { get; set; }

    }
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly; masterkey is typed object and
    /// accepts a value of any shape.
    /// </summary>
    class salesObject
    {
        public object masterkey { get; set; }
    }
    public class TrackIssueRootObject
    {
        public string id { get; set; }
        public string unregname { get; set; }
        public string body { get; set; }
        public string opened { get; set; }
        public string convert_to { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Both lists stay null, not empty, when nothing populates them, so readers must check
        /// before iterating.
        /// </summary>
        public List<TrackIssueLog> log { get; set; }
        public List<Message> messages { get; set; }
    }

    public class Message
    {
        public string handler { get; set; }
        public string subject { get; set; }
        public string body { get; set; }
        public string posted { get; set; }
        public string isprivate { get; set; }
    }

    public class TrackIssueLog
    {
        public string date { get; set; }
        public string status { get; set; }
        public string comment { get; set; }
    }
}
