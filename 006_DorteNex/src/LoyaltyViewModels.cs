/*
 * Maps the loyalty service's BOLOYALTY XML reply onto classes that XmlSerializer fills in. Every
 * value, points and amounts included, is held as a string, so it reaches the pipe-joined output
 * exactly as it appeared in the XML. The reply carries repeated Details records for the report
 * request. Each record becomes one entry in pDetails.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

namespace DorteNex {
    /// <summary>
    /// Only a container for the nested reply types; the constructor does nothing.
    /// </summary>
    public class LoyaltyViewModels {
        public LoyaltyViewModels() {
        }

        /// <summary>
        /// Names the document element that deserialization expects at the top of the reply.
        /// </summary>
        [XmlRoot(ElementName = "BOLOYALTY")]
        public class BOLOYALTY {
            [XmlElement(ElementName = "ResponseCode")]
            public string ResponseCode { get; set; }
            [XmlElement(ElementName = "ResponseMessage")]
            public string ResponseMessage { get; set; }
            [XmlElement(ElementName = "TxnType")]
            public string TxnType { get; set; }
            /// <summary>
            /// XML names are case-sensitive, so "CounterID" and the "CounterId" below are two
            /// separate elements; the registration result reads only this one.
            /// </summary>
            [XmlElement(ElementName = "CounterID")]
            public string CounterID { get; set; }
            [XmlElement(ElementName = "MobileNo")]
            public string MobileNo { get; set; }
            [XmlElement(ElementName = "CustomerName")]
            public string CustomerName { get; set; }
            [XmlElement(ElementName = "AvailablePoints")]
            public string AvailablePoints { get; set; }
            [XmlElement(ElementName = "PointsAsAmt")]
            public string PointsAsAmt { get; set; }
            [XmlElement(ElementName = "CounterId")]
            public string CounterId { get; set; }
            [XmlElement(ElementName = "CardNo")]
            public string CardNo { get; set; }
            [XmlElement(ElementName = "Info")]
            public string Info { get; set; }
            [XmlElement(ElementName = "TotalSpend")]
            public string TotalSpend { get; set; }
            [XmlElement(ElementName = "FirstName")]
            public string FirstName { get; set; }
            [XmlElement(ElementName = "LastName")]
            public string LastName { get; set; }
            [XmlElement(ElementName = "DOB")]
            public string DOB { get; set; }
            [XmlElement(ElementName = "EmailId")]
            public string EmailId { get; set; }
            [XmlElement(ElementName = "EnrolledOutlet")]
            public string EnrolledOutlet { get; set; }
            [XmlElement(ElementName = "EnrolledOn")]
            public string EnrolledOn { get; set; }
            /// <summary>
            /// Without an attribute, XmlSerializer still maps this to an element named PointsEarned
            /// by default.
            /// </summary>
            public string PointsEarned { get; set; }
            [XmlElement(ElementName = "BonusPoints")]
            public string BonusPoints { get; set; }
            [XmlElement(ElementName = "SMSEmailMode")]
            public string SMSEmailMode { get; set; }
            [XmlElement(ElementName = "SMSStatus")]
            public string SMSStatus { get; set; }
            [XmlElement(ElementName = "SMSCommHeader")]
            public string SMSCommHeader { get; set; }
            [XmlElement(ElementName = "CommMobileNo")]
            public string CommMobileNo { get; set; }
            [XmlElement(ElementName = "MobileMessage")]
            public string MobileMessage { get; set; }
            /// <summary>
            /// Returned alone for request types 5 and 7, and as one field of the customer-search
            /// result.
            /// </summary>
            [XmlElement(ElementName = "OTPValue")]
            public string OTPValue { get; set; }
            [XmlElement(ElementName = "CampaignCount")]
            public string CampaignCount { get; set; }
            [XmlElement(ElementName = "SMSStatus1")]
            public string SMSStatus1 { get; set; }
            [XmlElement(ElementName = "PointsRedeemed")]
            public string PointsRedeemed { get; set; }
            [XmlElement(ElementName = "CustomerId")]
            public string CustomerId { get; set; }
            /// <summary>
            /// Used as an element on a list, each Details element sits directly under BOLOYALTY
            /// with no wrapping element, and each one adds one entry in document order.
            /// </summary>
            [XmlElement(ElementName = "Details")]
            public List<BOLOYALTY.Details> pDetails { get; set; }
            /// <summary>
            /// Read only by the void request, type 9, together with AvailablePoints, MobileNo and
            /// CustomerName.
            /// </summary>
            [XmlElement(ElementName = "PointsVoided")]
            public string PointsVoided { get; set; }
            /// <summary>
            /// This root name matters only when Details is the top element; nested here, its name
            /// comes from the XmlElement on pDetails.
            /// </summary>
            [XmlRoot(ElementName = "Details")]
            public class Details {
                [XmlElement(ElementName = "MobileNo")]
                public string MobileNo { get; set; }
                [XmlElement(ElementName = "Name")]
                public string Name { get; set; }
                [XmlElement(ElementName = "OutletName")]
                public string OutletName { get; set; }
                [XmlElement(ElementName = "Datetime")]
                public string Datetime { get; set; }
                [XmlElement(ElementName = "InvoiceNo")]
                public string InvoiceNo { get; set; }
                [XmlElement(ElementName = "InvoiceAmt")]
                public string InvoiceAmt { get; set; }
                [XmlElement(ElementName = "Type")]
                public string Type { get; set; }
                /// <summary>
                /// Per-record points, separate from the top-level PointsEarned; the report output
                /// joins it with PointsBurned for each record.
                /// </summary>
                [XmlElement(ElementName = "PointsEarned")]
                public string PointsEarned { get; set; }
                [XmlElement(ElementName = "PointsBurned")]
                public string PointsBurned { get; set; }
            }
        }
    }
}
