using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// An income determination of the family.
    /// </summary>
    [Serializable]
    public class cIncomeDeterm : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the economic unit it was made for.
        /// </summary>
        public Guid IncF_ID { get; set; }

        #endregion
    }
}
