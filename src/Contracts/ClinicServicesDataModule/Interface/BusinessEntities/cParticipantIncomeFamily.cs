using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// Membership of a participant in an economic unit.
    /// </summary>
    [Serializable]
    public class cParticipantIncomeFamily : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the economic unit.
        /// </summary>
        public Guid IncF_ID { get; set; }

        /// <summary>
        /// First day in the unit.
        /// </summary>
        public DateTime StartDt { get; set; }

        /// <summary>
        /// Last day in the unit; null while current.
        /// </summary>
        public DateTime? EndDt { get; set; }

        #endregion
    }
}
