/*
 * A mutable record of string values: error text and code, a data payload, an auth token with its
 * expiry, tenant and request ids, and a set of metal rates with the user and time of their last
 * update. Each public lowercase property reads and writes one private field, except status and
 * message, which are auto-properties. Nothing is parsed or validated, so every value stays null
 * until a caller sets it.
 */
using System.Runtime.Serialization.Json;
namespace DorteNex
{
    public class DSerlization
    {
        /// <summary>
        /// Backing fields for the public properties below; no code in the class touches them except
        /// the paired accessor, so a new field needs a matching property before anything outside
        /// the class can see it.
        /// </summary>
        private string ErrorMsg;
        private string ErrorCode;
        private string Data;
        private string AuthToken;
        private string TokenExpiry;
        private string TenantId;
        private string RateUpatedByUserId;
        private string TimestampLastUpdated;
        /// <summary>
        /// Rates are kept as text, so numeric parsing, culture handling and checks for empty or
        /// malformed values all happen in whatever code reads them.
        /// </summary>
        private string GoldRate;
        private string SilverRate;
        private string PlatinumRate;
        private string SilverSecondRate;
        private string SilverThirdRate;
        private string SilverFourthRate;
        private string PlatinumSecondRate;
        private string SmithGoldRate;
        private string SmithSilverRate;
        private string RequestId;

        public string errorMsg
        {
            get { return ErrorMsg; }
            set { ErrorMsg = value; }
        }
        public string errorCode
        {
            get { return ErrorCode; }
            set { ErrorCode = value; }
        }
        public string data
        {
            get { return Data; }
            set { Data = value; }
        }
        public string authToken
        {
            get { return AuthToken; }
            set { AuthToken = value; }
        }
        public string tokenExpiry
        {
            get { return TokenExpiry; }
            set { TokenExpiry = value; }
        }
        public string tenantId
        {
            get { return TenantId; }
            set { TenantId = value; }
        }

        /// <summary>
        /// The property name is used exactly as spelled; changing it renames a public member that
        /// callers bind to.
        /// </summary>
        public string rateUpatedByUserId
        {
            get { return RateUpatedByUserId; }
            set { RateUpatedByUserId = value; }
        }

        public string timestampLastUpdated
        {
            get { return TimestampLastUpdated; }
            set { TimestampLastUpdated = value; }
        }
        public string goldRate
        {
            get { return GoldRate; }
            set { GoldRate = value; }
        }
        public string silverRate
        {
            get { return SilverRate; }
            set { SilverRate = value; }
        }
        public string platinumRate
        {
            get { return PlatinumRate; }
            set { PlatinumRate = value; }
        }
        public string silverSecondRate
        {
            get { return SilverSecondRate; }
            set { SilverSecondRate = value; }
        }

        public string silverThirdRate
        {
            get { return SilverThirdRate; }
            set { SilverThirdRate = value; }
        }

        public string silverFourthRate
        {
            get { return SilverFourthRate; }
            set { SilverFourthRate = value; }
        }

        public string platinumSecondRate
        {
            get { return PlatinumSecondRate; }
            set { PlatinumSecondRate = value; }
        }

        public string smithGoldRate
        {
            get { return SmithGoldRate; }
            set { SmithGoldRate = value; }
        }

        public string smithSilverRate
        {
            get { return SmithSilverRate; }
            set { SmithSilverRate = value; }
        }

        public string requestId
        {
            get { return RequestId; }
            set { RequestId = value; }
        }
        /// <summary>
        /// Setters are internal, so only code in this assembly can assign status and message;
        /// outside callers can read them but not set them.
        /// </summary>
        public string status { get; internal set; }
        public string message { get; internal set; }
    }
}
