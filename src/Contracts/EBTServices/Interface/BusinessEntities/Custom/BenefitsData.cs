using System;

namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// One food benefit line of a card, as printed on the benefits receipt.
    /// </summary>
    public class BenefitsData
    {
        #region Properties

        /// <summary>
        /// First day the benefit may be used.
        /// </summary>
        public DateTime FirstUseDt { get; set; }

        /// <summary>
        /// Last day the benefit may be used.
        /// </summary>
        public DateTime LastUseDt { get; set; }

        /// <summary>
        /// Food description.
        /// </summary>
        public string FoodDescription { get; set; }

        /// <summary>
        /// Quantity.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Unit of measure.
        /// </summary>
        public string UOM { get; set; }

        #endregion
    }
}
