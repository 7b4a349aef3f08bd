using System.Collections.Generic;

// BOLOYALTY stands twice; 006's LoyaltyViewModels.BOLOYALTY (the fuller) is the copy that is built.
#if BOLOYALTY_013
/// <summary>
/// Shape for a loyalty reply read from XML, so element names must match the reply exactly, case
/// included.
/// </summary>
[System.Xml.Serialization.XmlRoot(ElementName = "BOLOYALTY")]
public class BOLOYALTY
{
    [System.Xml.Serialization.XmlElement(ElementName = "ResponseCode")]
    public string ResponseCode { get; set; }
    [System.Xml.Serialization.XmlElement(ElementName = "ResponseMessage")]
    public string ResponseMessage { get; set; }
    [System.Xml.Serialization.XmlElement(ElementName = "TxnType")]
    public string TxnType { get; set; }
    [System.Xml.Serialization.XmlElement(ElementName = "CounterID")]
    public string CounterID { get; set; }
}
#endif

namespace DorteNex
{
/// <summary>
/// Container for the JSON shapes of loyalty card, scheme, sales-return and document operation
/// replies.
/// </summary>
public class DeserializeSellatoLoyaltyViewModel
{
    public class getLoyaltyCardDetails
    {

        /// <summary>
        /// Stays null when the reply has no data object, so callers must check before reading
        /// custExist or cardDetails.
        /// </summary>
        public data1 data { get; set; }
    }

    public class data1
    {

        public bool custExist { get; set; }

        public bool cardExist { get; set; }

        public cardDetails cardDetails { get; set; }


    }

    public class cardDetails
    {

        public string cardNo { get; set; }

        public string custNm { get; set; }

        public string mobNo { get; set; }

        public string cardType { get; set; }

        public string loySchemeType { get; set; }

        /// <summary>
        /// Balance points arrive as text here, while other replies carry points as numbers; parse
        /// before doing arithmetic.
        /// </summary>
        public string balPoint { get; set; }

        public string issueDate { get; set; }

        public string expiryDate { get; set; }

        public string familyFlag { get; set; }
    }

    public class GetLoyaltySchemeDetails
    {
        public List<SchemeWiseDetails> data { get; set; }

        /// <summary>
        /// One entry per loyalty scheme; a scheme with no line items can leave lineItemWiseBreakPts
        /// null rather than empty.
        /// </summary>
        public class SchemeWiseDetails
        {

            public int refFreePnts { get; set; }

            public bool allowManualEntryCrdNo { get; set; }

            public string schemeType { get; set; }

            public float crdDuplIssueChrg { get; set; }

            public int crdRedmMinPnts { get; set; }

            public int crdIntialPntsPay { get; set; }

            public int privilagePnts { get; set; }

            public string cardSeries { get; set; }

            public int pntsOnSchmNewMember { get; set; }

            public float calTotalLytPts { get; set; }

            public float issueChrg { get; set; }

            public List<LineItemWiseBreakPoints> lineItemWiseBreakPts { get; set; }

            public bool notAllowDupliCrd { get; set; }
        }



        public class LineItemWiseBreakPoints
        {

            /// <summary>
            /// Point and percentage values are float, so totals summed from them can pick up
            /// rounding error.
            /// </summary>
            public float itmPoint { get; set; }

            public float itemPer { get; set; }

            public float stnPoint { get; set; }

            public int lineItemNo { get; set; }

            public float labourPoint { get; set; }

            public float diaPoint { get; set; }

            public string itemName { get; set; }

            public float diaPer { get; set; }

            public float stonePer { get; set; }

            public float lineItemPts { get; set; }

            public float labourPer { get; set; }
        }
    }

    public class LoyaltySalesReturnPts
    {
        public data4 data { get; set; }

        public class data4
        {

            /// <summary>
            /// Points here are int, while the document operation reply below uses long for points.
            /// </summary>
            public int totSalesReturnLytPts { get; set; }

            public List<SaleRetItemWiseBreakPts> saleRetItemWiseBreakPts { get; set; }
        }

        public class SaleRetItemWiseBreakPts
        {

            public int itemInvOwnCode { get; set; }

            public int itemCode { get; set; }

            public string itemName { get; set; }

            public int points { get; set; }
        }
    }

    public class DeserializeLoyaltyOps
    {
        public data3 data { get; set; }

        public class data3
        {

            public string docAction { get; set; }

            public long docType { get; set; }

            /// <summary>
            /// Property casing differs from the rest, so the incoming JSON name must match this
            /// spelling.
            /// </summary>
            public bool OperationStatus { get; set; }

            public long refPersonPts { get; set; }

            public long otherPersonPts { get; set; }

            public long docOwnCode { get; set; }

            public string docNo { get; set; }

            public string docCustName { get; set; }

            public string docCustMobNo { get; set; }

            public string cardNo { get; set; }

            public long cardBalPts { get; set; }

            public bool newCustCreated { get; set; }

            public bool newCardIssued { get; set; }

            public long itemPtsAdded { get; set; }

            public long privilegePts { get; set; }

            public long itemPtsLessed { get; set; }

            public bool familyCardUsed { get; set; }
        }
    }

    public class LoyaltyUnitConversion
    {
        public data5 data { get; set; }

        public class data5
        {
            public double unitConvertedValue { get; set; }
        }
    }

    public class LoyaltyotpGeneration
    {
        public data6 data { get; set; }

        public class data6
        {
            public long otpTxnId { get; set; }
        }
    }

    /// <summary>
    /// Shape of a reply without data: the error flag and the service's messages.
    /// </summary>
    public class DeserializeErrorResponse
    {
        public bool error { get; set; }

        public List<errorType> resCol { get; set; }

        public class errorType
        {
            public string message { get; set; }
        }
    }
}
}
