using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food purchased in a card purchase (ARF E2 record).
    /// </summary>
    [Serializable]
    public class cARFE2 : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the purchase.
        /// </summary>
        public Guid ARFD4_ID { get; set; }

        /// <summary>
        /// Food category number.
        /// </summary>
        public int CategoryNr { get; set; }

        /// <summary>
        /// Food subcategory number.
        /// </summary>
        public int SubCategoryNr { get; set; }

        /// <summary>
        /// ID of the detail product.
        /// </summary>
        public Guid? DP_ID { get; set; }

        /// <summary>
        /// ID of the detail product item.
        /// </summary>
        public Guid? DPI_ID { get; set; }

        /// <summary>
        /// Units purchased.
        /// </summary>
        public decimal PurchasedUnits { get; set; }

        /// <summary>
        /// Amount claimed.
        /// </summary>
        public decimal? ClaimedAmt { get; set; }

        /// <summary>
        /// Amount paid.
        /// </summary>
        public decimal? PaidAmt { get; set; }

        #endregion
    }
}
