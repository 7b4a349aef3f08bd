/*
 * Turns a loyalty service's XML reply into one pipe-delimited string, or a plain message, that
 * depends on the request type. ObjectToXML deserializes the XML into the given type and logs the
 * input and the result. deserilizeObject then picks which fields to join by request type. A parse
 * failure becomes an exception-message string, which passes straight through instead of being
 * thrown. Only replies whose ResponseMessage contains "Success" yield field data.
 */
using log4net;
using System;
using System.Linq;

using RestSharp;
using System.Net.Http;
using Newtonsoft.Json;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

using System.Security.Cryptography;

namespace DorteNex {
    /// <summary>
    /// Static helpers only; nothing is kept between calls apart from the logger each call fetches.
    /// </summary>
    class LoyaltyDeserilization {
        /// <summary>
        /// Despite its name, this parses XML into an object of objectType and returns
        /// deserilizeObject's string for reqType.
        /// </summary>
        public static string ObjectToXML(int reqType, string xml, Type objectType) {
            // Labels for request types 1 to 10, used only for logging; index reqType - 1 gives the
            // label.
            string[] sStatuses = { "1 = Registration","2 = SearchCustomer",
                                       "3 = insOrUpdateCustomer",
                                       "4 = Earn", "5 = BurnValidation",
                                       "6 = BurnCompletion", "7 = SendOTP", "8 = Report",
                                        "9 = Void => Cancel the transaction", "10 = current available points"};

            ILog DiagLog;
            DiagLog = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            DiagLog.Info("%%%%%%%%%%%%%%%%%%%%%%%");
            DiagLog.Info("reqType s:" + reqType);
            // The bounds check keeps out-of-range codes from indexing the array: reqType 4 logs "4
            // = Earn", while 0 or 11 log "unknown".
            DiagLog.Info("reqTypeDesc:" + (reqType > 0 && reqType <= sStatuses.Length ? sStatuses[reqType - 1] : "unknown"));
            DiagLog.Info("xml in objectToXml:" + xml);
            DiagLog.Info("objecttype in objectToXml:" + objectType);
            StringReader stringReader = null;
            XmlTextReader xmlReader = null;
            // Placeholder only; the try or catch branch always replaces it before use.
            var obj = new object();

            try {
                stringReader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(objectType);
                xmlReader = new XmlTextReader(stringReader);
                // With no resolver, external DTDs and entities named in the XML are not fetched
                // while parsing.
                xmlReader.XmlResolver = null;
                obj = serializer.Deserialize(xmlReader);
            } catch (Exception e) {
                // The error text replaces the object, so deserilizeObject hands it back unchanged
                // and the caller gets a string, not an exception.
                obj = "LoyaltyDeserilization.ObjectToXML Exception : " + e.Message;
            } finally {
                if (xmlReader != null)
                    xmlReader.Close();
                if (stringReader != null)
                    stringReader.Close();
            }
            var data = deserilizeObject(reqType, obj);
            DiagLog.Info("data :" + data);
            DiagLog.Info("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
            return data;
        }

        /// <summary>
        /// Returns null when reqType is 0 or negative, a "Failed : " message for a non-success
        /// reply, or the fields joined for reqType.
        /// </summary>
        private static string deserilizeObject(int reqType, object obj) {
            string data = null;
            if (obj is string)
                return (string)obj;
            // The cast expects ObjectToXML to have been called with BOLOYALTY as objectType.
            LoyaltyViewModels.BOLOYALTY pBOLoyalty = (LoyaltyViewModels.BOLOYALTY)obj;
            if (reqType > 0) {
                // This is a substring test, so any message containing "Success" counts as success.
                if (pBOLoyalty.ResponseMessage.Contains("Success")) {
                    switch (reqType) {
                        case 1:
                            data = pBOLoyalty.CounterID.ToString();
                            break;
                        case 2:
                            data = "|" + pBOLoyalty.ResponseMessage + "|" + pBOLoyalty.FirstName + "|" + pBOLoyalty.LastName + "|" + pBOLoyalty.AvailablePoints + "|" + pBOLoyalty.PointsAsAmt + "|" + pBOLoyalty.OTPValue + "|" + pBOLoyalty.CardNo + "|";
                            break;
                        case 3:

                            data = pBOLoyalty.ResponseMessage;
                            break;
                        case 4:
                            data = "|" + pBOLoyalty.PointsEarned + "|" + pBOLoyalty.AvailablePoints + "|" + pBOLoyalty.CustomerName + "|" + pBOLoyalty.MobileNo + "|";
                            break;
                        case 5:
                            data = pBOLoyalty.OTPValue;
                            break;
                        case 6:
                            data = "|" + pBOLoyalty.PointsRedeemed + "|" + pBOLoyalty.PointsEarned + "|" + pBOLoyalty.AvailablePoints + "|" + pBOLoyalty.CustomerName + "|" + pBOLoyalty.MobileMessage + "|";
                            break;
                        case 7:
                            data = pBOLoyalty.OTPValue;
                            break;
                        case 8:
                            // data starts as null, and null + "|" gives "|", so the first record
                            // starts cleanly. Each record ends and the next begins with "|", which
                            // puts "||" between records; no Details leaves data null.
                            foreach (LoyaltyViewModels.BOLOYALTY.Details pValue in pBOLoyalty.pDetails) {
                                data = data + "|" + pValue.MobileNo + "|" + pValue.Name + "|" + pValue.OutletName + "|" + pValue.Datetime + "|" + pValue.InvoiceNo + "|" + pValue.InvoiceAmt + "|" + pValue.Type + "|" + pValue.PointsEarned + "|" + pValue.PointsBurned + "|";
                            }
                            break;
                        case 9:      //9 = Void => Cancel the transaction
                            data = "|" + pBOLoyalty.PointsVoided + "|" + pBOLoyalty.AvailablePoints + "|" + pBOLoyalty.MobileNo + "|" + pBOLoyalty.CustomerName + "|";
                            break;
                        case 10:  //Todays Available Points
                            data = "|" + pBOLoyalty.ResponseMessage + "|" + pBOLoyalty.PointsEarned + "|" + pBOLoyalty.AvailablePoints +"|"+ pBOLoyalty.PointsAsAmt + "|" + pBOLoyalty.MobileNo + "|";
                            break;
                        // Unlisted positive codes, such as 11, fall here and return only the
                        // mobile number.
                        default:
                            data = pBOLoyalty.MobileNo;
                            break;
                    }
                } else {
                    data = "Failed : " + pBOLoyalty.ResponseMessage;
                }
            }
            return data;
        }
    }
}
