using System;
using System.Collections.Generic;

namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// A food balance of one issuance period, as intended for or found on a card. Two items are
    /// equal when they name the same food (category and subcategory); quantities are compared
    /// apart. As a comparer it orders items by category, then subcategory.
    /// </summary>
    public class IssuanceItem : IComparer<IssuanceItem>
    {
        #region Properties

        /// <summary>
        /// Food category number.
        /// </summary>
        public int Category { get; set; }

        /// <summary>
        /// Food subcategory number.
        /// </summary>
        public int SubCategory { get; set; }

        /// <summary>
        /// Food description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Unit of measure.
        /// </summary>
        public string UOM { get; set; }

        /// <summary>
        /// Quantity held (on the card, or intended for it).
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Quantity the balance will hold after the issuance.
        /// </summary>
        public decimal NewQuantity { get; set; }

        /// <summary>
        /// Category/subcategory, description and new quantity with its unit, e.g.
        /// "02/001 Milk, Whole: 3 GAL".
        /// </summary>
        public string FullDescriptionWithNewQuantity
        {
            get
            {
                return string.Format("{0:00}/{1:000} {2}: {3:0.##} {4}", this.Category, this.SubCategory, this.Description, this.NewQuantity, this.UOM).TrimEnd();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Orders items by category, then subcategory.
        /// </summary>
        public int Compare(IssuanceItem x, IssuanceItem y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            int result = x.Category.CompareTo(y.Category);
            return result != 0 ? result : x.SubCategory.CompareTo(y.SubCategory);
        }

        /// <summary>
        /// Equal when category and subcategory are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            IssuanceItem other = obj as IssuanceItem;
            return other != null && other.Category == this.Category && other.SubCategory == this.SubCategory;
        }

        /// <summary>
        /// Hash of category and subcategory.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.Category * 1000) + this.SubCategory;
        }

        #endregion
    }
}
