using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// Termination of a participant's certification.
    /// </summary>
    [Serializable]
    public class cCertificationTermination : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Day the termination takes effect.
        /// </summary>
        public DateTime EffectiveDt { get; set; }

        /// <summary>
        /// Day the participant was reinstated, if so.
        /// </summary>
        public DateTime? ReinstateDt { get; set; }

        #endregion
    }
}
