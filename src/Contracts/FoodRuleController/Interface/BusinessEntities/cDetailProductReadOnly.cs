using System;

namespace TALMEBEX.FoodRuleController.Interface.BusinessEntities
{
    /// <summary>
    /// A detail product (UPC) of the food rules.
    /// </summary>
    public class cDetailProductReadOnly
    {
        #region Properties

        /// <summary>
        /// The detail product's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The ID of the product container the detail product counts against.
        /// </summary>
        public Guid PCon_ID { get; set; }

        /// <summary>
        /// The UPC.
        /// </summary>
        public string UPC { get; set; }

        /// <summary>
        /// The product's description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The unit of measure code.
        /// </summary>
        public string UnitofMeasureCd { get; set; }

        /// <summary>
        /// The benefit quantity one item uses, when set.
        /// </summary>
        public decimal? BenefitQty { get; set; }

        /// <summary>
        /// True when the product is excluded, when set.
        /// </summary>
        public bool? ExcludeIn { get; set; }

        #endregion
    }
}
