/*
 * Calls a loyalty service over HTTP and hands each answer back as a flat string for a caller that
 * splits on '|'. Each static method appends its endpoint name to url1, POSTs jsonString with the
 * same four headers through RestSharp, deserializes the body with JavaScriptSerializer, and
 * flattens either the data section or the error section. Once parsing completes without an
 * exception, the request, raw response and flattened result are written to MySQL through
 * storeApiRequest, or through StoreApiHistory for sales returns. An exception inside the try block
 * becomes "|Exception|<message>|". The methods keep no state between calls apart from the
 * process-wide TLS setting changed by the OTP call.
 */
using log4net;
using DorteNex;
using MySql.Data.MySqlClient;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using static DorteNex.DeserializeSellatoLoyaltyViewModel;
using static DorteNex.DeserializeSellatoLoyaltyViewModel.GetLoyaltySchemeDetails;

namespace DorteNex
{
    /// <summary>
    /// Has no fields; instances are created only to reach the instance method storeApiRequest.
    /// </summary>
    public class SellatoLoyalty
    {
        /// <summary>
        /// Returns card and customer existence flags, plus card details when the service sends
        /// them; the layout depends on useCustInfo, and a null useCustInfo throws inside the try
        /// and yields the exception string.
        /// </summary>
        public static string GetLoyaltyCardDetails(string xKey, string sProgramKey, string authorization, string jsonString, String useCustInfo, string url1, string connectionString)
        {
            var log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
            string returnData = "";
            string apiName = "SellatoLoyaltyApi-loyaltyCardDetails";
            // url1 is used as a plain prefix with nothing inserted, so any path separator must
            // already be at the end of url1.
            string sellatoLoyaltyApi = url1 + "loyaltyCardDetails";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                // Headers and body are identical in every method of this class; only the endpoint
                // name differs. The body is sent verbatim, so jsonString must already be valid
                // JSON.
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                // Execute reports transport and HTTP failures on the response object instead of
                // throwing, so a failed call shows up only through what its body deserializes to
                // below.
                IRestResponse response = client.Execute(request);
                log.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
                JavaScriptSerializer newjss = new JavaScriptSerializer();
                DeserializeSellatoLoyaltyViewModel.getLoyaltyCardDetails responseData = newjss.Deserialize<DeserializeSellatoLoyaltyViewModel.getLoyaltyCardDetails>(response.Content);
                // A body without a data section is treated as an error response and parsed a
                // second time as DeserializeErrorResponse.
                if (responseData.data != null)
                {
                    // Equals here is ordinal and case-sensitive, so "True" or " true" match
                    // neither branch and the caller receives the initial empty string.
                    if (useCustInfo.Equals("true"))
                    {
                        if (responseData.data.cardDetails != null)
                        {
                            // Eleven fields, each closed by '|': the two labelled flags, then
                            // cardNo, custNm, mobNo, cardType, loySchemeType, balPoint, issueDate,
                            // expiryDate and familyFlag. The leading '|' makes the first split
                            // segment empty, and a null field becomes an empty segment because
                            // string concatenation treats null as "", so positions stay fixed.
                            returnData = "|cardExist:" + responseData.data.cardExist + "|" + "custExist:" + responseData.data.custExist
                                + "|" + responseData.data.cardDetails.cardNo + "|" + responseData.data.cardDetails.custNm
                                + "|" + responseData.data.cardDetails.mobNo + "|" + responseData.data.cardDetails.cardType
                                + "|" + responseData.data.cardDetails.loySchemeType + "|"
                                + responseData.data.cardDetails.balPoint + "|" + responseData.data.cardDetails.issueDate
                                + "|" + responseData.data.cardDetails.expiryDate + "|"
                                + responseData.data.cardDetails.familyFlag + "|";
                        }
                        else
                        {
                            // No card details: only the labelled flags, e.g. cardExist X and
                            // custExist Y give "|cardExist:X|custExist:Y|".
                            returnData = "|cardExist:" + responseData.data.cardExist + "|" + "custExist:" + responseData.data.custExist + "|";
                        }
                    }
                    else if (useCustInfo.Equals("false"))
                    {
                        if (responseData.data.cardDetails != null)
                        {
                            // Same layout as the custInfo branch minus custExist, so cardNo moves
                            // up one position; callers must choose offsets by the flag they
                            // passed.
                            returnData = "|cardExist:" + responseData.data.cardExist + "|"
                                + responseData.data.cardDetails.cardNo + "|" + responseData.data.cardDetails.custNm
                                + "|" + responseData.data.cardDetails.mobNo + "|" + responseData.data.cardDetails.cardType
                                + "|" + responseData.data.cardDetails.loySchemeType + "|"
                                + responseData.data.cardDetails.balPoint + "|" + responseData.data.cardDetails.issueDate
                                + "|" + responseData.data.cardDetails.expiryDate + "|"
                                + responseData.data.cardDetails.familyFlag + "|";
                        }
                        else
                        {
                            returnData = "|cardExist:" + responseData.data.cardExist + "|";
                        }
                    }

                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    // Each pass overwrites returnData, so only the last resCol entry reaches the
                    // caller. An empty resCol keeps the initial value, and a null resCol throws in
                    // foreach and ends as the exception string.
                    foreach (var item in myObjnew.resCol)
                    {
                        returnData = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }
                }
                // Written for the error branch too, since both branches reach this line.
                log.Info(DateTime.Now.ToString().Trim() + "-->" + "Successfully get details");
                log.Info("returndataforloyaltycard:" + returnData);
                // Storage happens only after parsing succeeds; an exception earlier jumps to the
                // catch, so such calls leave no row in the table.
                SellatoLoyalty store = new SellatoLoyalty();
                store.storeApiRequest(connectionString, jsonString, response.Content, returnData, apiName);

            }
            catch (Exception ex)
            {
                // Exceptions come back in-band; callers tell them apart by "Exception" in the
                // second segment.
                returnData = "|" + "Exception" + "|" + ex.Message + "|";
                return returnData;
            }
            return returnData;
        }

        /// <summary>
        /// Returns one twelve-field group for each scheme in the data list.
        /// </summary>
        public static string GetLoyaltySchemeDetails(string xKey, string sProgramKey, string authorization, string jsonString, bool cardExist, string url1, string connectionString)
        {
            var log4 = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log4.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
            string returnData = "";
            String apiName = "SellatoLoyaltyAPi-LoyaltySchemeDetails";
            string sellatoLoyaltyApi = url1 + "loyaltySchemeDetails";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                JavaScriptSerializer newjss = new JavaScriptSerializer();
                DeserializeSellatoLoyaltyViewModel.GetLoyaltySchemeDetails responseData = newjss.Deserialize<DeserializeSellatoLoyaltyViewModel.GetLoyaltySchemeDetails>(response.Content);
                List<SchemeWiseDetails> list = responseData.data;
                // A data list that is present but empty skips the loop, and the result stays "".
                if (responseData.data != null)
                {
                    foreach (SchemeWiseDetails ho in list)
                    {
                        // Groups are appended with +=, so two schemes give
                        // "|a1|...|a12||b1|...|b12|", with an empty segment where the groups meet.
                        returnData += "|" + ho.refFreePnts + "|" + ho.allowManualEntryCrdNo +
                            "|" + ho.schemeType + "|" + ho.crdDuplIssueChrg + "|" + ho.crdRedmMinPnts +
                            "|" + ho.crdIntialPntsPay + "|" + ho.privilagePnts + "|" + ho.cardSeries + "|" + ho.pntsOnSchmNewMember +
                            "|" + ho.calTotalLytPts + "|" + ho.issueChrg + "|" + ho.notAllowDupliCrd + "|";
                    }

                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    // Same last-entry-wins error flattening as the card-details call.
                    foreach (DeserializeErrorResponse.errorType item in myObjnew.resCol)
                    {
                        returnData = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }
                }
                SellatoLoyalty store = new SellatoLoyalty();
                store.storeApiRequest(connectionString, jsonString, response.Content, returnData, apiName);
            }
            catch (Exception ex)
            {
                returnData = "|" + "Exception" + "|" + ex.Message + "|";
                return returnData;
            }
            return returnData;
        }

        /// <summary>
        /// On success returns the converted value as bare text without delimiters, e.g. 125 comes
        /// back as "125", so callers can separate success from errors by whether the result starts
        /// with '|'.
        /// </summary>
        public static string LUnitConversion(string xKey, string sProgramKey, string authorization, string jsonString, bool PointsToAmt, string url1, string connectionString)
        {
            var log5 = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log5.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
            // Starts at "0" rather than "", so an error response with an empty resCol still
            // returns "0", which reads the same as a real zero conversion.
            string returnData = "0";
            String apiName = "SellatoLoyaltyApi-UnitConversion";
            string sellatoLoyaltyApi = url1 + "loyaltyUnitConversion";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                JavaScriptSerializer newjss = new JavaScriptSerializer();
                // The short type name resolves through the using static import of
                // DeserializeSellatoLoyaltyViewModel, so it is the same type named on the left.
                DeserializeSellatoLoyaltyViewModel.LoyaltyUnitConversion responceData = newjss.Deserialize<LoyaltyUnitConversion>(response.Content);
                if (responceData.data != null)
                {
                    returnData = responceData.data.unitConvertedValue.ToString();
                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    foreach (var item in myObjnew.resCol)
                    {
                        returnData = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }
                }
                SellatoLoyalty store = new SellatoLoyalty();
                store.storeApiRequest(connectionString, jsonString, response.Content, returnData, apiName);
            }
            catch (Exception ex)
            {
                returnData = "|" + "Exception" + "|" + ex.Message + "|";
                return returnData;
            }
            return returnData;
        }


        /// <summary>
        /// Submits a loyalty operation described by jsonString and returns sixteen result fields in
        /// fixed order.
        /// </summary>
        public static string PerformLoyaltyOps(string xKey, string sProgramKey, string authorization, string jsonString, string url1, string connectionString)
        {
            var log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
            string returnData = "";
            String apiName = "Sellato Loyalty-PerformLoyatyOps";
            string sellatoLoyaltyApi = url1 + "performLoyaltyOperations";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                JavaScriptSerializer newjss = new JavaScriptSerializer();
                DeserializeSellatoLoyaltyViewModel.DeserializeLoyaltyOps responceData = newjss.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeLoyaltyOps>(response.Content);
                if (responceData.data != null)
                {

                    // Order: OperationStatus, docAction, docOwnCode, docNo, docCustName,
                    // docCustMobNo, cardNo, cardBalPts, newCustCreated, newCardIssued,
                    // refPersonPts, otherPersonPts, itemPtsAdded, itemPtsLessed, familyCardUsed,
                    // privilegePts. Null fields become empty segments, so the count of sixteen
                    // holds.
                    returnData = "|" + responceData.data.OperationStatus + "|" + responceData.data.docAction
                         + "|" + responceData.data.docOwnCode + "|" + responceData.data.docNo
                         + "|" + responceData.data.docCustName + "|" + responceData.data.docCustMobNo
                         + "|" + responceData.data.cardNo + "|" + responceData.data.cardBalPts
                         + "|" + responceData.data.newCustCreated + "|" + responceData.data.newCardIssued
                         + "|" + responceData.data.refPersonPts + "|" + responceData.data.otherPersonPts +
                         "|" + responceData.data.itemPtsAdded + "|" + responceData.data.itemPtsLessed +
                         "|" + responceData.data.familyCardUsed + "|" + responceData.data.privilegePts + "|";

                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    foreach (var item in myObjnew.resCol)
                    {
                        returnData = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }
                }
                SellatoLoyalty store = new SellatoLoyalty();
                store.storeApiRequest(connectionString, jsonString, response.Content, returnData, apiName);

            }

            catch (Exception ex)
            {
                returnData = "|" + "Exception" + "|" + ex.Message + "|";
                return returnData;
            }
            return returnData;
        }

        /// <summary>
        /// On success returns the OTP transaction id as bare text, with no delimiters.
        /// </summary>
        public static string OtpGenerationApiSellatoLoyalty(string xKey, string sProgramKey, string authorization, string jsonString, string url1, string connectionString)
        {
            var log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");
            string returnData = "";
            String apiName = "Sellato Loyalty-loyaltyPointRedeemOtpGeneration";
            string sellatoLoyaltyApi = url1 + "loyaltyPointRedeemOtpGeneration";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);

                // ServicePointManager.SecurityProtocol is process-wide: once this runs, TLS 1.0 to
                // 1.2 stay enabled for every later HTTPS connection, including those opened by the
                // other methods here, which never set it themselves. It must be set before Execute
                // because the protocol is negotiated when the connection opens.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;

                IRestResponse response = client.Execute(request);

                JavaScriptSerializer newjss = new JavaScriptSerializer();
                DeserializeSellatoLoyaltyViewModel.LoyaltyotpGeneration responceData = newjss.Deserialize<DeserializeSellatoLoyaltyViewModel.LoyaltyotpGeneration>(response.Content);
                if (responceData.data != null)
                {
                    returnData = responceData.data.otpTxnId.ToString();
                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    foreach (var item in myObjnew.resCol)
                    {
                        returnData = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }

                }
                SellatoLoyalty store = new SellatoLoyalty();
                store.storeApiRequest(connectionString, jsonString, response.Content, returnData, apiName);
            }
            catch (Exception ex)
            {
                returnData = "|" + "Exception" + "|" + ex.Message + "|";
                return returnData;
            }
            return returnData;
        }

        /// <summary>
        /// Unlike the other calls, the result travels in itemlistdata, an exception does not return
        /// early, and the row is stored through StoreApiHistory.
        /// </summary>
        public static string LoyaltySalesReturn(string xKey, string sProgramKey, string authorization, string jsonString, string url1, string connectionString)
        {
            var log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->" + "Call SellatoLoyalty");

            string returnData = "";
            string itemlistdata = "";
            // Holds the total return points, which become the first field of the result.
            string returnData2 = "";
            string sellatoLoyaltyApi = url1 + "loyaltySalesReturnPoints";
            string apiname = "PADMloyalty-loyaltySalesReturnPoints";
            try
            {
                var client = new RestClient(sellatoLoyaltyApi);
                var request = new RestRequest(Method.POST);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("Authorization", authorization);
                request.AddHeader("X-key", xKey);
                request.AddHeader("sProgramKey", sProgramKey);
                request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                JavaScriptSerializer jss = new JavaScriptSerializer();
                DeserializeSellatoLoyaltyViewModel.LoyaltySalesReturnPts responceData = jss.Deserialize<LoyaltySalesReturnPts>(response.Content);
                // list is read only inside the data branch, so its null fallback is never
                // iterated; a data section whose item list is null still throws in foreach and
                // ends as the exception string.
                List<DeserializeSellatoLoyaltyViewModel.LoyaltySalesReturnPts.SaleRetItemWiseBreakPts> list = responceData.data != null ? responceData.data.saleRetItemWiseBreakPts : null;
                if (responceData.data != null)
                {
                    returnData2 = responceData.data.totSalesReturnLytPts.ToString();
                    foreach (DeserializeSellatoLoyaltyViewModel.LoyaltySalesReturnPts.SaleRetItemWiseBreakPts ho in list)
                    {
                        itemlistdata += ho.itemInvOwnCode + "|" + ho.itemName + "|" + ho.points + "|";
                    }
                    // The total goes in front of the items, e.g. a total of 15 with one item (own
                    // code 7, name Ring, 15 points) gives "|15|7|Ring|15|"; each further item adds
                    // three segments.
                    itemlistdata = "|" + returnData2 + "|" + itemlistdata;
                }
                else
                {
                    JavaScriptSerializer newjs = new JavaScriptSerializer();
                    DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse myObjnew = newjs.Deserialize<DeserializeSellatoLoyaltyViewModel.DeserializeErrorResponse>(response.Content);
                    foreach (var item in myObjnew.resCol)
                    {
                        itemlistdata = "|Error:" + myObjnew.error + "|" + item.message + "|";
                    }
                }

                // returnData is still its initial "" here; the flattened result is passed as
                // itemlistdata.
                StoreApiHistory store = new StoreApiHistory();
                store.storeApiRequest("1", connectionString, jsonString, response.Content, itemlistdata, returnData, apiname);
            }
            catch (Exception ex)
            {
                // Flow continues to the log line and return below with this value.
                itemlistdata = "|" + "Exception" + "|" + ex.Message + "|";
            }

            // The result is logged on every call, including errors.
            log.Info("responsemsg1:" + itemlistdata);
            return itemlistdata;
        }

        /// <summary>
        /// Writes one audit row per call and reports nothing back: every exception, including a bad
        /// connection string, is caught and discarded, so the caller's result never depends on this
        /// write.
        /// </summary>
        public void storeApiRequest(string connectionString, string jsonRequest, string jsonResponse, string responseMessage, string apiName)
        {
            try
            {
                // Values are bound as parameters, so quotes inside JSON bodies cannot alter the
                // statement; the Exception column is always written as an empty literal.
                string sqlQueryItemMovement = "INSERT INTO APIRequestTable (RequestJson,ResponseJson,Response,Exception,DateTime,ApiModule) " +
                    "VALUES(@RequestJson,@ResponseJson,@Response,'',@DateTime,@ApiModule);";
                MySqlConnection connectionMovement = new MySqlConnection(connectionString);
                MySqlCommand cmdInsertMovement = new MySqlCommand(sqlQueryItemMovement, connectionMovement);
                cmdInsertMovement.Parameters.AddWithValue("@RequestJson", jsonRequest);
                cmdInsertMovement.Parameters.AddWithValue("@ResponseJson", jsonResponse);
                cmdInsertMovement.Parameters.AddWithValue("@Response", responseMessage);
                // Stored as text at minute precision in day/month/year order, so calls made within
                // the same minute share the same timestamp.
                cmdInsertMovement.Parameters.AddWithValue("@DateTime", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
                cmdInsertMovement.Parameters.AddWithValue("@ApiModule", apiName);
                connectionMovement.Open();
                // ExecuteReader runs the INSERT; the connection is closed right after so it can be
                // opened again for the follow-up query.
                MySqlDataReader myReader3 = cmdInsertMovement.ExecuteReader();
                connectionMovement.Close();
                // Reads back the highest Apiowncode after the insert, on a second open of the same
                // connection object.
                string select = "SELECT Apiowncode FROM APIRequestTable ORDER BY Apiowncode DESC LIMIT 1;";
                connectionMovement.Open();
                myReader3 = new MySqlCommand(select, connectionMovement).ExecuteReader();
                while (myReader3.Read())
                {
                    string movementowncode = myReader3.GetString("Apiowncode");
                }
                connectionMovement.Close();
            }
            catch (Exception)
            {
            }
        }

    }
}
