using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A clinic the family was served by over a period.
    /// </summary>
    [Serializable]
    public class cFamilyClinic : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the clinic.
        /// </summary>
        public Guid Cln_ID { get; set; }

        /// <summary>
        /// First day at the clinic.
        /// </summary>
        public DateTime StartDt { get; set; }

        /// <summary>
        /// Last day at the clinic; null while current.
        /// </summary>
        public DateTime? EndDt { get; set; }

        #endregion
    }
}
