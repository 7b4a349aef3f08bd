/*
 * Turns a JSON response string into one result string, choosing the target view model from
 * CatalogueViewModels by the numeric reqType. Each branch deserializes with JavaScriptSerializer
 * and pulls out one field: a flag for 1, a token for 2, a created record's name-like field for 3
 * to 14, and a pipe-joined list of design erpNames for 15. When the expected nested object is
 * absent, a record branch falls back to the response's errorMessage text. Any exception that
 * escapes a branch becomes its message, so callers receive success values, server error text and
 * exception text all as plain strings. Type 1113 shows group names in message boxes instead of
 * returning a value.
 */
using System;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace DorteNex
{
    class CatalogueDeserilization
    {
        /// <summary>
        /// reqType 9 and any other value without a branch leave the result null. Callers must know
        /// which reqType they passed to read the returned string, because nothing in it marks
        /// whether it is a value or an error text.
        /// </summary>
        public static string dserilizationMethod(string response, int reqType)
        {
            // Starts null, so unhandled request types and the 1113 branch return null. The reqType
            // 15 branch relies on null concatenating as an empty string.
            string returnres = null;
            try
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                if (reqType == 1)
                {
                    CatalogueViewModels.OtpVm stud = (CatalogueViewModels.OtpVm)jss.Deserialize(response, typeof(CatalogueViewModels.OtpVm));
                    // bool.ToString yields "True" or "False" with a capital letter. A response
                    // without mobile_found leaves the default false and so returns "False".
                    returnres = stud.mobile_found.ToString();
                }
                else if (reqType == 2)
                {
                    CatalogueViewModels.TokenVm toknVm = (CatalogueViewModels.TokenVm)jss.Deserialize(response, typeof(CatalogueViewModels.TokenVm));
                    // A non-matching OTP returns the lowercase literal "false", which a caller
                    // must tell apart from a token. A matching OTP with no authtoken in the JSON
                    // returns null.
                    if (toknVm.otp_matches == true)
                    {
                        returnres = toknVm.authtoken;
                    }
                    else
                    {
                        returnres = "false";
                    }
                }
                else if(reqType == 1113)
                {
                    CatalogueViewModels.RootGroupVm RootGVm = (CatalogueViewModels.RootGroupVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootGroupVm));
                    // Walks the groups list only to display each name. If the JSON has no groups
                    // key, the list is null and foreach throws, which the outer catch turns into
                    // the exception message.
                    foreach (CatalogueViewModels.RootGroupVm.AllGroupVm AllDaRGVm in RootGVm.groups)
                    {
                        MessageBox.Show("response : "+AllDaRGVm.name);
                    }
                }

                else if (reqType == 3)
                {
                    CatalogueViewModels.RootGroupVm RootGVm = (CatalogueViewModels.RootGroupVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootGroupVm));
                    // When the response has no group object, subGVm is null and reading name
                    // throws NullReferenceException. The inner catch uses that as the signal to
                    // return errorMessage instead.
                    CatalogueViewModels.RootGroupVm.GroupCreateVm subGVm = RootGVm.group;
                    try
                    {
                        // A present group whose name is null returns null without reaching the
                        // catch.
                        returnres = subGVm.name;
                        
                    }
                    catch (Exception )
                    {
                        // If errorMessage is also absent, ToString on null throws here, and the
                        // outer catch returns that exception's message.
                        returnres = RootGVm.errorMessage.ToString();
                    }
                }
                else if(reqType == 4)
                {
                    // Branches 4 through 14 repeat the reqType 3 pattern, each with its own root
                    // type and nested property.
                    CatalogueViewModels.RootItemVm RootIVm = (CatalogueViewModels.RootItemVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootItemVm));
                    CatalogueViewModels.RootItemVm.ItemVm subIVm = RootIVm.item;
                    try
                    {
                        returnres = subIVm.name;
                        
                    }
                    catch (Exception )
                    {
                        returnres = RootIVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 5)
                {
                    CatalogueViewModels.RootCategoryVm RootCVm = (CatalogueViewModels.RootCategoryVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootCategoryVm));
                    CatalogueViewModels.RootCategoryVm.CategoryVm subCVm = RootCVm.category;
                    try
                    {
                        returnres = subCVm.name;
                       
                    }
                    catch (Exception )
                    {
                        returnres = RootCVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 6)
                {
                    CatalogueViewModels.RootDesignVm RootDVm = (CatalogueViewModels.RootDesignVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootDesignVm));
                    CatalogueViewModels.RootDesignVm.DesignVm subDVm = RootDVm.design;
                    try
                    {
                        returnres = subDVm.name;
                       
                    }
                    catch (Exception )
                    {
                        returnres = RootDVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 7)
                {
                    CatalogueViewModels.RootAttributeVm RootAVm = (CatalogueViewModels.RootAttributeVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootAttributeVm));
                    CatalogueViewModels.RootAttributeVm.AttributeVm subAVm = RootAVm.attribute;
                    try
                    {
                        returnres = subAVm.name;                        
                    }
                    catch (Exception )
                    {
                        returnres = RootAVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 8)
                {
                    CatalogueViewModels.RootStoneVm RootSVm = (CatalogueViewModels.RootStoneVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootStoneVm));
                    CatalogueViewModels.RootStoneVm.StoneVm subSVm = RootSVm.stone;
                    try
                    {
                        returnres = subSVm.name;
                        
                    }
                    catch (Exception )
                    {
                        returnres = RootSVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 10)
                {
                    // Dimension records have no erpName, so name is the only identifying text
                    // available here.
                    CatalogueViewModels.RootDimensionVm RootAVm = (CatalogueViewModels.RootDimensionVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootDimensionVm));
                    CatalogueViewModels.RootDimensionVm.DimensionVm subAVm = RootAVm.dimension;
                    try
                    {
                        returnres = subAVm.name;

                    }
                    catch (Exception)
                    {
                        returnres = RootAVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 11)
                {
                    CatalogueViewModels.RootDesignAttrMaster rootDAMVm = (CatalogueViewModels.RootDesignAttrMaster)jss.Deserialize(response, typeof(CatalogueViewModels.RootDesignAttrMaster));
                    CatalogueViewModels.RootDesignAttrMaster.DesignAttributeMaster subDAMVm = rootDAMVm.attributeMaster;
                    try
                    {
                        // Attribute-master branches (11 and 13) return erpName rather than name.
                        returnres = subDAMVm.erpName;
                        
                    }
                    catch (Exception )
                    {
                        returnres = rootDAMVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 12)
                {
                    CatalogueViewModels.RootImageVm rootImageVm = (CatalogueViewModels.RootImageVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootImageVm));
                    CatalogueViewModels.RootImageVm.ImageVm subImageVm = rootImageVm.image;
                    try
                    {
                        // Image responses return the stored filename, since ImageVm has no name
                        // property.
                        returnres = subImageVm.filename;
                        
                    }
                    catch (Exception )
                    {
                        returnres = rootImageVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 13)
                {
                    CatalogueViewModels.RootStoneAttrMasterVm rootSAMVm = (CatalogueViewModels.RootStoneAttrMasterVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootStoneAttrMasterVm));
                    CatalogueViewModels.RootStoneAttrMasterVm.StoneAttributeMasterVm subSAMVm = rootSAMVm.attributeMaster;
                    try
                    {
                        returnres = subSAMVm.erpName;
                        
                    }
                    catch (Exception)
                    {
                        returnres = rootSAMVm.errorMessage.ToString();
                    }
                }
                else if (reqType == 14)
                {
                    CatalogueViewModels.RootStoneAttrVm rootSAVm = (CatalogueViewModels.RootStoneAttrVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootStoneAttrVm));
                    CatalogueViewModels.RootStoneAttrVm.StonAttributeVm subSAVm = rootSAVm.attribute;
                    try
                    {
                        returnres = subSAVm.name;
                        
                    }
                    catch (Exception )
                    {
                        returnres = rootSAVm.errorMessage.ToString();
                    }
                } 
                else if (reqType == 15)
                {
                    // Bulk designs yield one slot per entry, with a leading and trailing pipe. For
                    // example, two entries with erpNames A and B give "|A|B|", and a middle entry
                    // missing its design gives "|A|<its errorMessage>|B|".
                    CatalogueViewModels.RootBulkDesignVm rootBDVm = (CatalogueViewModels.RootBulkDesignVm)jss.Deserialize(response, typeof(CatalogueViewModels.RootBulkDesignVm));
                    
                    
                    // A response without a designs key leaves the list null; foreach then throws
                    // to the outer catch, and no pipes are produced.
                    foreach (CatalogueViewModels.RootBulkDesignVm.Design design in rootBDVm.designs)
                    {
                        
                        try
                        {
                            // Throws when either the outer or the inner design object is absent,
                            // which sends this entry to the catch below.
                            CatalogueViewModels.RootBulkDesignVm.Design.Design2.Design3 rd = design.design.design;
                            returnres += "|" + rd.erpName;
                        }
                        catch (Exception )
                        {
                            // A failed entry fills only its own slot with its error text. Later
                            // successful entries then append after that error text.
                            returnres += "|" + design.errorMessage.ToString();
                        }
                    }
                   // Closing pipe, so an empty designs list produces just "|". If an entry's
                   // errorMessage is also null, that exception leaves the loop and the outer catch
                   // replaces everything built so far with its message.
                   returnres += "|";
                }

            }
            catch (Exception e2)
            {
                // Malformed JSON, a null list and any exception thrown inside an inner catch all
                // end here. The message text is returned as if it were a normal result.
                returnres = e2.Message;
            }
            return returnres;
        }




    }
}
