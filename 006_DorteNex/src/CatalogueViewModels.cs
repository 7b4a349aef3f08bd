/*
 * Defines the object shapes that JavaScriptSerializer fills from the server's JSON responses,
 * nested inside a holder class that has no members of its own. Property names are the JSON keys,
 * including snake_case ones such as mobile_found and dimension_name, so renaming a property stops
 * that key from being read. Most root types share one shape: a list of records, a single record
 * and an errorMessage. CatalogueDeserilization.dserilizationMethod reads the single record's
 * name-like field and falls back to errorMessage.ToString when the record is missing.
 * RootBulkDesignVm instead nests a full design record, with its group, item, category, attributes
 * and stones, inside each list entry.
 */
using System;
using System.Collections.Generic;

namespace DorteNex
{
    class CatalogueViewModels
    {
        /// <summary>
        /// Read by reqType 1; only mobile_found is mapped from the response.
        /// </summary>
        public class OtpVm
        {
             public bool mobile_found { get; set; }
        }
        /// <summary>
        /// Read by reqType 2; authtoken is returned only when otp_matches is true.
        /// </summary>
        public class TokenVm
        {
            public bool otp_matches { get; set; }
            public string authtoken { get; set; }
        }

        /// <summary>
        /// Shared by reqType 3, which reads group, and reqType 1113, which walks groups. Either can
        /// be null when its key is absent from the JSON.
        /// </summary>
        public class RootGroupVm
        {
            public List<AllGroupVm> groups { get; set; }
            public GroupCreateVm group { get; set; }
            /// <summary>
            /// Typed as object so the error can arrive as any JSON value. dserilizationMethod only
            /// calls ToString on it, and a null here makes that call throw.
            /// </summary>
            public object errorMessage { get; set; }

            /// <summary>
            /// The single group returned by reqType 3; dserilizationMethod returns its name.
            /// </summary>
            public class GroupCreateVm
            {
                public int groupId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                /// <summary>
                /// The timestamps are long, so values beyond int range still deserialize.
                /// </summary>
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
            /// <summary>
            /// Unlike GroupCreateVm, creationTime and lastUpdateTime are object here, so list
            /// entries take whatever JSON value arrives for those keys without a numeric
            /// conversion.
            /// </summary>
            public class AllGroupVm
            {
                public int groupId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public object creationTime { get; set; }
                public object lastUpdateTime { get; set; }
            }
        }

        public class RootItemVm
        {
            /// <summary>
            /// List&lt;object&gt; leaves entries untyped; dserilizationMethod reads item and
            /// errorMessage from this type for reqType 4.
            /// </summary>
            public List<object> items { get; set; }
            public ItemVm item { get; set; }
            public object errorMessage { get; set; }

            public class ItemVm
            {
                public int itemId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }
        /// <summary>
        /// Read by reqType 5 through category.name, falling back to errorMessage.
        /// </summary>
        public class RootCategoryVm
        {
            public List<object> categories { get; set; }
            public CategoryVm category { get; set; }
            public object errorMessage { get; set; }

            public class CategoryVm
            {
                public int categoryId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }
        /// <summary>
        /// Read by reqType 6 through design.name; this single-design shape is unrelated to the
        /// nested types in RootBulkDesignVm.
        /// </summary>
        public class RootDesignVm
        {
            public List<object> designs { get; set; }
            public DesignVm design { get; set; }
            public object errorMessage { get; set; }

            public class DesignVm
            {
                public int designId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }
        /// <summary>
        /// Read by reqType 7 through attribute.name. The value text is deserialized but not
        /// returned.
        /// </summary>
        public class RootAttributeVm
        {
            public List<object> attributes { get; set; }
            public AttributeVm attribute { get; set; }
            public object errorMessage { get; set; }

            public class AttributeVm
            {
                public int attributeId { get; set; }
                public string name { get; set; }
                public string erpName { get; set; }
                public string value { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 8, which returns stone.name. pcs, weight and rate are filled in but not
        /// read by dserilizationMethod.
        /// </summary>
        public class RootStoneVm
        {
            public List<object> stones { get; set; }
            public StoneVm stone { get; set; }
            public object errorMessage { get; set; }

            public class StoneVm
            {
                public int stoneId { get; set; }
                public string name { get; set; }
                public string erpName { get; set; }
                public int pcs { get; set; }
                /// <summary>
                /// weight is double, while pcs and rate are int.
                /// </summary>
                public double weight { get; set; }
                public int rate { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 12, which returns image.filename rather than a name.
        /// </summary>
        public class RootImageVm
        {
            public List<object> images { get; set; }
            public ImageVm image { get; set; }
            public object errorMessage { get; set; }

            public class ImageVm
            {
                public int imageId { get; set; }
                public string uuid { get; set; }
                public string filename { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 13, which returns attributeMaster.erpName.
        /// </summary>
        public class RootStoneAttrMasterVm
        {
            public List<object> attributeMasters { get; set; }
            public StoneAttributeMasterVm attributeMaster { get; set; }
            public object errorMessage { get; set; }

            public class StoneAttributeMasterVm
            {
                public int attributeId { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public string dimension_name { get; set; }
                public int style { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 14. Its nested type has the same fields as AttributeVm but is declared
        /// separately, so each can change without affecting the other.
        /// </summary>
        public class RootStoneAttrVm
        {
            public List<object> attributes { get; set; }
            public StonAttributeVm attribute { get; set; }
            public object errorMessage { get; set; }

            public class StonAttributeVm
            {
                public int attributeId { get; set; }
                public string name { get; set; }
                public string erpName { get; set; }
                public string value { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }
        /// <summary>
        /// Read by reqType 11, which returns attributeMaster.erpName. Its record differs from
        /// StoneAttributeMasterVm only by the added sequenceNo.
        /// </summary>
        public class RootDesignAttrMaster
        {
            public List<object> attributeMasters { get; set; }
            public DesignAttributeMaster attributeMaster { get; set; }
            public object errorMessage { get; set; }

            public class DesignAttributeMaster
            {
                public int attributeId { get; set; }
                public int sequenceNo { get; set; }
                public string erpName { get; set; }
                public string name { get; set; }
                public string dimension_name { get; set; }
                public int style { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 10, which returns dimension.name.
        /// </summary>
        public class RootDimensionVm
        {
            public List<object> dimensions { get; set; }
            public DimensionVm dimension { get; set; }
            public object errorMessage { get; set; }

            public class DimensionVm
            {
                public int dimensionId { get; set; }
                public string name { get; set; }
                public long creationTime { get; set; }
                public long lastUpdateTime { get; set; }
            }
        }

        /// <summary>
        /// Read by reqType 15. It has no top-level errorMessage; each entry in designs carries its
        /// own.
        /// </summary>
        public class RootBulkDesignVm
        {
            public List<Design> designs { get; set; }

            /// <summary>
            /// Wrapper for one bulk entry. When design is absent, dserilizationMethod puts this
            /// errorMessage in the entry's slot of the pipe-joined result.
            /// </summary>
            public class Design
            {
                public Design2 design { get; set; }
                public object errorMessage { get; set; }

                /// <summary>
                /// Full record under the wrapper's design key. It holds the design record alongside
                /// a group, item, category and lists of attributes and stones.
                /// </summary>
                public class Design2
                {
                    public Group group { get; set; }
                    public Item item { get; set; }
                    public Category category { get; set; }
                    public Design3 design { get; set; }
                    public List<Attribute> attributes { get; set; }
                    public List<Stone> stones { get; set; }

                    /// <summary>
                    /// Reached as designs[i].design.design; its erpName is what reqType 15
                    /// collects.
                    /// </summary>
                    public class Design3
                    {
                        public int designId { get; set; }
                        public string erpName { get; set; }
                        public string name { get; set; }
                        /// <summary>
                        /// active appears only on this record among the design shapes.
                        /// </summary>
                        public bool active { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                    }

                    public class Group
                    {
                        public int groupId { get; set; }
                        public string erpName { get; set; }
                        public string name { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                    }

                    public class Item
                    {
                        public int itemId { get; set; }
                        public string erpName { get; set; }
                        public string name { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                    }

                    public class Category
                    {
                        public int categoryId { get; set; }
                        public string erpName { get; set; }
                        public string name { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                    }

                    public class Attribute
                    {
                        public int attributeId { get; set; }
                        public string name { get; set; }
                        public string erpName { get; set; }
                        public string value { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                    }

                    /// <summary>
                    /// Each stone carries its own attribute list, typed as Attribute2, which has
                    /// the same fields as Attribute.
                    /// </summary>
                    public class Stone
                    {
                        public int stoneId { get; set; }
                        public string name { get; set; }
                        public string erpName { get; set; }
                        public long creationTime { get; set; }
                        public long lastUpdateTime { get; set; }
                        public List<Attribute2> attributes { get; set; }

                        public class Attribute2
                        {
                            public int attributeId { get; set; }
                            public string name { get; set; }
                            public string erpName { get; set; }
                            public string value { get; set; }
                            public long creationTime { get; set; }
                            public long lastUpdateTime { get; set; }
                        }
                    }
                }
            }
        }
    }
}
