// Stand-in data: what the EBT host and the card hold beyond the family's own records.
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;

namespace TALMEBEX.Services.Stubs
{
    /// <summary>
    /// The EBT host's and the card's state that no system parameter or family record holds, as
    /// the data file's EBTHost element gives it.
    /// </summary>
    public class EBTHostData
    {
        #region Properties

        /// <summary>
        /// Whether reissues are prorated to the current date (else issued as originally).
        /// </summary>
        public bool ReissueProrationCurrent { get; set; }

        /// <summary>
        /// Whether proration always gives the original (full) amounts.
        /// </summary>
        public bool ProrationAlwaysOriginal { get; set; }

        /// <summary>
        /// Whether the host forces a reissuance (its override reason is then required).
        /// </summary>
        public bool ForcedReissue { get; set; }

        /// <summary>
        /// Whether the card in the reader can be read (true unless the file says otherwise).
        /// </summary>
        public bool CardReadSucceeds { get; set; } = true;

        /// <summary>
        /// Whether the card reader answers a status request (true unless the file says otherwise).
        /// </summary>
        public bool CardReaderSucceeds { get; set; } = true;

        /// <summary>
        /// The status number the card reports (17: the card is in remote issue mode).
        /// </summary>
        public int CardStatusNumber { get; set; }

        /// <summary>
        /// What the host's next pending-benefit check finds; once reported, the pending benefits
        /// are dealt with and later checks find none (OK).
        /// </summary>
        public BenefitValidationResult PendingBenefitValidation { get; set; }

        #endregion
    }
}
