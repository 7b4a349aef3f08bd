using System.Collections.Generic;

/// <summary>
/// Customer waiting in the arrival queue, with a token for the visit; the mobile number is held as
/// a number, so any leading zero is lost.
/// </summary>
public class pendingData
{
    public string customerName { get; set; }
    public string token { get; set; }
    public long mobileNo { get; set; }
}

/// <summary>
/// Status entry sent with a token reply; ResCol below has the same shape for the arrival reply.
/// </summary>
public class ResCol3
{
    public int code { get; set; }
    public string message { get; set; }
    public int statusType { get; set; }
    public string moreInfoUrl { get; set; }
}

public class token
{
    public IList<pendingData> data { get; set; }
    public IList<ResCol3> resCol { get; set; }
    /// <summary>
    /// Here error is a string, while CustArri and DocOpe carry it as bool; the JSON must match each
    /// type.
    /// </summary>
    public string error { get; set; }
}

/// <summary>
/// Groups item names under one CRM tag for the arrival reply.
/// </summary>
public class CstItem
{
    public string crmItemTag { get; set; }
    public List<string> items { get; set; }
}

public class ResCol
{
    public int code { get; set; }
    public string message { get; set; }
    public int statusType { get; set; }
    public string moreInfoUrl { get; set; }
}

public class CustArri
{
    public List<CstItem> data { get; set; }
    public IList<ResCol> resCol { get; set; }
    public bool error { get; set; }
}

public class Data2
{
    public string crmItemTag { get; set; }
    /// <summary>
    /// Count of customers under this tag; exception holds the failure text when the count could not
    /// be made.
    /// </summary>
    public int custCount { get; set; }
    public string exception { get; set; }
}

public class CustArriCount
{
    public IList<Data2> data { get; set; }
}

public class docdata
{
    public int ownCode { get; set; }
    public string activity { get; set; }
    public string resp { get; set; }
    public string expDetails { get; set; }
    public string subActivity { get; set; }
}

public class DocOpe
{
    public IList<docdata> data { get; set; }
    public bool error { get; set; }
}

public class Couplock
{
    /// <summary>
    /// Coupon lock reply carries its whole result as a single string.
    /// </summary>
    public string data { get; set; }
}
/// <summary>
/// Discount parts given by one scheme for a line item; schemeTotDisc is sent by the service, not
/// worked out here.
/// </summary>
public class SchemeList
{
    public double itemDisc { get; set; }
    public double wastageDisc { get; set; }
    public double diaDisc { get; set; }
    public double cStnDisc { get; set; }
    public string schemeName { get; set; }
    public double labourDisc { get; set; }
    public double schemeTotDisc { get; set; }
}

public class LineItem
{
    public string itemName { get; set; }
    public IList<SchemeList> schemeList { get; set; }
    public string catName { get; set; }
    public double couponItemDisc { get; set; }
    public int lineItemNo { get; set; }
}

/// <summary>
/// Discount for one coupon split by line item; couponTotalDisc is taken as given, not summed here.
/// </summary>
public class CouponList
{
    public IList<LineItem> lineItems { get; set; }
    public string couponNo { get; set; }
    public double couponTotalDisc { get; set; }
}

public class ItemList
{
    public double itemDisc { get; set; }
    public double wastageDisc { get; set; }
    public string itemName { get; set; }
    public double diaDisc { get; set; }
    public double cStnDisc { get; set; }
    public string catName { get; set; }
    public double labourDisc { get; set; }
    public double couponItemDisc { get; set; }
    public int lineItemNo { get; set; }
}

/// <summary>
/// Coupon discount reply body: per-coupon detail, per-item totals, and the overall discount.
/// </summary>
public class Data
{
    public IList<CouponList> couponList { get; set; }
    public IList<ItemList> itemList { get; set; }
    public double finalCouponDisc { get; set; }
}

public class Example
{
    public string exception { get; set; }
    public Data data { get; set; }
    public string response { get; set; }
}

// DSerlization stands twice; 006's DorteNex.DSerlization (the fuller) is the copy that is built.
#if DSERLIZATION_013
/// <summary>
/// Rate and token reply held as strings only; numeric rates need parsing by the caller.
/// </summary>
public class DSerlization
{
    private string ErrorMsg;

    public string errorMsg
    {
        get { return ErrorMsg; }
        set { ErrorMsg = value; }
    }

    private string ErrorCode;

    public string errorCode
    {
        get { return ErrorCode; }
        set { ErrorCode = value; }
    }

    private string Data; 

    public string data
    {
        get { return this.Data; }
       set { this.Data = value; }
    }


    private string AuthToken;

    public string authToken
    {
        get { return AuthToken; }
        set { AuthToken = value; }
    }

    private string TokenExpiry;

    public string tokenExpiry
    {
        get { return TokenExpiry; }
        set { TokenExpiry = value; }
    }

    private string TenantId;

    public string tenantId
    {
        get { return TenantId; }
        set { TenantId= value; }
    }

    private string RateUpatedByUserId;

    public string rateUpatedByUserId
    {
        get { return RateUpatedByUserId; }
        set { RateUpatedByUserId = value; }
    }

    private string TimestampLastUpdated;

    public string timestampLastUpdated
    {
        get { return TimestampLastUpdated; }
        set { TimestampLastUpdated = value; }
    }

    private string GoldRate;

    public string goldRate
    {
        get { return GoldRate; }
        set { GoldRate = value; }
    }


    private string SilverRate;

    public string silverRate
    {
        get { return SilverRate; }
        set { SilverRate = value; }
    }

    private string PlatinumRate;

    public string platinumRate
    {
        get { return PlatinumRate; }
        set { PlatinumRate = value; }
    }

    private string SilverSecondRate;

    public string silverSecondRate
    {
        get { return SilverSecondRate; }
        set { SilverSecondRate = value; }
    }
    private string SilverThirdRate;

    public string silverThirdRate
    {
        get { return SilverThirdRate; }
        set { SilverThirdRate = value; }
    }

    private string SilverFourthRate;

    public string silverFourthRate
    {
        get { return SilverFourthRate; }
        set { SilverFourthRate = value; }
    }



    private string PlatinumSecondRate;

    public string platinumSecondRate
    {
        get { return PlatinumSecondRate; }
        set { PlatinumSecondRate = value; }
    }

    private string SmithGoldRate;

    public string smithGoldRate
    {
        get { return SmithGoldRate; }
        set { SmithGoldRate = value; }
    }
   

    private string SmithSilverRate;

    public string smithSilverRate
    {
        get { return SmithSilverRate; }
        set { SmithSilverRate = value; }
    }


    private string RequestId;

    public string requestId
    {
        get { return RequestId; }
        set { RequestId = value; }
    }


} 
#endif
