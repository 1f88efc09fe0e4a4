/*
 * Holds the row objects behind an audit trail view: issued-food line items and date-range labels.
 * cMyIssuedFoodList carries a category and subcategory line with units, unit of measure and a
 * start/end period, plus either usage details (direct flag, first and last use text) or product
 * details (UPC, claimed and paid amounts), depending on which constructor builds it. Its display
 * getters prefix names with zero-padded numbers, while the Original properties return the stored
 * names; both write the same field. cMyBucketDateRange turns a start/end pair into a text label,
 * using stored text instead when the start equals a marker date.
 */
using System;
using System.Windows.Forms;
using TALMEBEX.Infrastructure.Layout;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.FoodRuleController.Interface;
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Library;
using TALMEBEX.UserController.Interface;
using TALMEBEX.SecurityController.Interface;
using TALMEBEX.CodeController.Interface;
using TALMEBEX.FoodBenefitsEBT.Interface;
using TALMEBEX.EBTServices.Interface;
using TALMEBEX.UserController.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView
    {
        public partial class cMyIssuedFoodList
        {
            /// <summary>
            /// Builds a usage-style row. It does not assign the UPC, UPCName, ClaimedAmt or PaidAmt
            /// fields. Direct is written straight to the field, so the Yes/No normalization in the
            /// Direct setter does not apply here; a value such as "True" is stored and shown as
            /// passed.
            /// </summary>
            public cMyIssuedFoodList(Nullable<Guid> PCon_ID, string CategorySubCategoryDesc, decimal Units, string UOM, DateTime StartDt, DateTime EndDt, int CategoryNr, string CategoryName, int SubCategoryNr, string SubCategoryName, string Direct, string FirstUseDt, string LastUseDt)
            {
                this._PCon_ID = PCon_ID;
                this._CategorySubCategoryDesc = CategorySubCategoryDesc;
                this._Units = Units;
                this._UOM = UOM;
                this._StartDt = StartDt;
                this._EndDt = EndDt;
                this._CategoryNr = CategoryNr;
                this._CategoryName = CategoryName;
                this._SubCategoryNr = SubCategoryNr;
                this._SubCategoryName = SubCategoryName;
                this._Direct = Direct;
                this._FirstUseDt = FirstUseDt;
                this._LastUseDt = LastUseDt;
            }

            /// <summary>
            /// Builds a product-style row with UPC and amounts. It takes a non-nullable Guid, so
            /// PCon_ID always has a value on this path. It does not assign Direct, FirstUseDt or
            /// LastUseDt.
            /// </summary>
            public cMyIssuedFoodList(Guid PCon_ID, string CategorySubCategoryDesc, decimal Units, string UOM, DateTime StartDt, DateTime EndDt, int CategoryNr, string CategoryName, int SubCategoryNr, string SubCategoryName, string UPC, string UPCName, double ClaimedAmt, double PaidAmt)
            {
                this._PCon_ID = PCon_ID;
                this._CategorySubCategoryDesc = CategorySubCategoryDesc;
                this._Units = Units;
                this._UOM = UOM;
                this._StartDt = StartDt;
                this._EndDt = EndDt;
                this._CategoryNr = CategoryNr;
                this._CategoryName = CategoryName;
                this._SubCategoryNr = SubCategoryNr;
                this._SubCategoryName = SubCategoryName;
                this._UPC = UPC;
                this._UPCName = UPCName;
                this._ClaimedAmt = ClaimedAmt;
                this._PaidAmt = PaidAmt;
            }

            /// <summary>
            /// Nullable because the first constructor accepts a null ID.
            /// </summary>
            public Nullable<Guid> PCon_ID
            {
                get
                {
                    return this._PCon_ID;
                }

                set
                {
                    this._PCon_ID = value;
                }
            }

            public string CategorySubCategoryDesc
            {
                get
                {
                    return this._CategorySubCategoryDesc;
                }

                set
                {
                    this._CategorySubCategoryDesc = value;
                }
            }

            public decimal Units
            {
                get
                {
                    return this._Units;
                }

                set
                {
                    this._Units = value;
                }
            }

            public string UOM
            {
                get
                {
                    return this._UOM;
                }

                set
                {
                    this._UOM = value;
                }
            }

            public DateTime StartDt
            {
                get
                {
                    return this._StartDt;
                }

                set
                {
                    this._StartDt = value;
                }
            }

            public DateTime EndDt
            {
                get
                {
                    return this._EndDt;
                }

                set
                {
                    this._EndDt = value;
                }
            }

            public int CategoryNr
            {
                get
                {
                    return this._CategoryNr;
                }

                set
                {
                    this._CategoryNr = value;
                }
            }

            /// <summary>
            /// The getter returns a display form rather than the stored name: the number is padded
            /// to at least two digits and joined with a space. For example, CategoryNr 5 and name
            /// "Dairy" give "05 Dairy". PadLeft never truncates, so 123 gives "123 Dairy". The
            /// setter stores the name as given, so assigning the displayed text back would store
            /// "05 Dairy" and then read as "05 05 Dairy".
            /// </summary>
            public string CategoryName
            {
                get
                {
                    return this._CategoryNr.ToString().PadLeft(2, '0') + " " + this._CategoryName;
                }

                set
                {
                    this._CategoryName = value;
                }
            }

            /// <summary>
            /// Reads and writes the same field as CategoryName, but without the number prefix. Use
            /// it when the stored name itself is needed.
            /// </summary>
            public string OriginalCategoryName
            {
                get
                {
                    return this._CategoryName;
                }

                set
                {
                    this._CategoryName = value;
                }
            }

            public int SubCategoryNr
            {
                get
                {
                    return this._SubCategoryNr;
                }

                set
                {
                    this._SubCategoryNr = value;
                }
            }

            /// <summary>
            /// Same pattern as CategoryName, padded to three digits. For example, SubCategoryNr 7
            /// and "Milk" give "007 Milk".
            /// </summary>
            public string SubCategoryName
            {
                get
                {
                    return this._SubCategoryNr.ToString().PadLeft(3, '0') + " " + this._SubCategoryName;
                }

                set
                {
                    this._SubCategoryName = value;
                }
            }

            /// <summary>
            /// Raw subcategory name without the number prefix; it shares its field with
            /// SubCategoryName.
            /// </summary>
            public string OriginalSubCategoryName
            {
                get
                {
                    return this._SubCategoryName;
                }

                set
                {
                    this._SubCategoryName = value;
                }
            }

            public string Direct
            {
                get
                {
                    return this._Direct;
                }

                // Null or whitespace becomes empty first, so the ToUpper calls below cannot fail
                // on null. Only "true" or "yes" in any case map to "Yes"; anything else, including
                // "Y", "1" or empty, maps to "No".
                set
                {
                    if (string.IsNullOrWhiteSpace(value))
                        value = string.Empty;
                    if (value.ToUpper() == "TRUE" || value.ToUpper() == "YES")
                        value = "Yes";
                    else
                        value = "No";
                    this._Direct = value;
                }
            }

            /// <summary>
            /// Kept as text and never parsed, so any format the caller supplies is shown as is.
            /// </summary>
            public string FirstUseDt
            {
                get
                {
                    return this._FirstUseDt;
                }

                set
                {
                    this._FirstUseDt = value;
                }
            }

            public string LastUseDt
            {
                get
                {
                    return this._LastUseDt;
                }

                set
                {
                    this._LastUseDt = value;
                }
            }

            public string UPC
            {
                get
                {
                    return this._UPC;
                }

                set
                {
                    this._UPC = value;
                }
            }

            public string UPCName
            {
                get
                {
                    return this._UPCName;
                }

                set
                {
                    this._UPCName = value;
                }
            }

            /// <summary>
            /// Set only by the second constructor or by direct assignment.
            /// </summary>
            public double ClaimedAmt
            {
                get
                {
                    return this._ClaimedAmt;
                }

                set
                {
                    this._ClaimedAmt = value;
                }
            }

            public double PaidAmt
            {
                get
                {
                    return this._PaidAmt;
                }

                set
                {
                    this._PaidAmt = value;
                }
            }

            /// <summary>
            /// Copies the raw fields rather than the display getters, so CategoryName and
            /// SubCategoryName receive the unprefixed names and the clone reads the same as the
            /// source. Direct passes through its setter: an existing "Yes" or "No" is kept, while a
            /// null Direct, as left by the second constructor, becomes "No" in the clone.
            /// </summary>
            public virtual cMyIssuedFoodList CloneMe()
            {
                return new cMyIssuedFoodList() { PCon_ID = this._PCon_ID, CategorySubCategoryDesc = this._CategorySubCategoryDesc, Units = this._Units, UOM = this._UOM, StartDt = this._StartDt, EndDt = this._EndDt, CategoryNr = this._CategoryNr, CategoryName = this._CategoryName, SubCategoryNr = this._SubCategoryNr, SubCategoryName = this._SubCategoryName, Direct = this._Direct, FirstUseDt = this._FirstUseDt, LastUseDt = this._LastUseDt, UPC = this._UPC, UPCName = this._UPCName, ClaimedAmt = this._ClaimedAmt, PaidAmt = this._PaidAmt };
            }

        }

        /// <summary>
        /// Pairs a start and end date with an optional stored label; DateRange chooses between the
        /// stored label and a formatted range.
        /// </summary>
        public class cMyBucketDateRange
        {
            private System.DateTime _StartDt;
            private System.DateTime _EndDt;
            private string _DateRange;

            /// <summary>
            /// Leaves the stored label null, so DateRange returns null if StartDt equals the marker
            /// date.
            /// </summary>
            public cMyBucketDateRange(DateTime StartDt, DateTime EndDt)
            {
                this._StartDt = StartDt;
                this._EndDt = EndDt;
            }

            public cMyBucketDateRange(string DateRange, DateTime StartDt, DateTime EndDt)
            {
                this._DateRange = DateRange;
                this._StartDt = StartDt;
                this._EndDt = EndDt;
            }

            public System.DateTime StartDt
            {
                get
                {
                    return this._StartDt;
                }

                set
                {
                    this._StartDt = value;
                }
            }

            /// <summary>
            /// Backs the end half of the formatted DateRange text.
            /// </summary>
            public System.DateTime EndtDt
            {
                get
                {
                    return this._EndDt;
                }

                set
                {
                    this._EndDt = value;
                }
            }

            public string DateRange
            {
                get
                {
                    // When the start equals the date parsed from this literal, the stored label is
                    // returned unchanged, and EndtDt is ignored.
                    if (this.StartDt == Convert.ToDateTime("01/01/1900"))
                    {
                        return this._DateRange;
                    }

                    // Otherwise the label is built from both dates in month/day/year form, for
                    // example "03/01/yyyy - 03/31/yyyy" for a range from the first to the
                    // thirty-first of March.
                    return Strings.Format(this.StartDt, "MM/dd/yyyy").ToString() + " - " + Strings.Format(this.EndtDt, "MM/dd/yyyy").ToString();
                }

                // The stored label is only returned when StartDt equals the marker date; for any
                // other start, setting it has no visible effect.
                set
                {
                    this._DateRange = value;
                }
            }
        }
    }
}
