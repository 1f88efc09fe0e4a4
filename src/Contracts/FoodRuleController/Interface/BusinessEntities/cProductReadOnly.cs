using System;

namespace TALMEBEX.FoodRuleController.Interface.BusinessEntities
{
    /// <summary>
    /// A product (food subcategory) of the food rules.
    /// </summary>
    public class cProductReadOnly
    {
        #region Properties

        /// <summary>
        /// The product's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The ID of the food category the product belongs to.
        /// </summary>
        public Guid FC_ID { get; set; }

        /// <summary>
        /// The subcategory number within the category.
        /// </summary>
        public short SubCategoryNr { get; set; }

        /// <summary>
        /// The subcategory name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The unit of measure code (code list 46).
        /// </summary>
        public string UOMCd { get; set; }

        /// <summary>
        /// The step the food is issued in: "QRTR", "HALF", "TENS", "HUND", or none (whole units).
        /// </summary>
        public string IssuanceCd { get; set; }

        #endregion
    }
}
