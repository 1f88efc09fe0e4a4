// Stand-in for the EBT pending benefit validation service: answers what the host's data file says is pending.
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// Checks the economic unit for benefits not yet sent: the host's pending result, kept until
    /// refreshed; once reported, the host has nothing pending.
    /// </summary>
    public class PendingBenefitValidationEBTService : IPendingBenefitValidationEBTService
    {
        #region Fields

        private readonly EBTSession _session;
        private BenefitValidationResult? _result;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the session.
        /// </summary>
        public PendingBenefitValidationEBTService(EBTSession session)
        {
            this._session = session;
        }

        #endregion

        #region Properties

        /// <summary>True while a check is running.</summary>
        public bool IsValidating { get; private set; }

        #endregion

        #region Methods

        /// <summary>The last result, or the host's pending result when there is none.</summary>
        public BenefitValidationResult Validate()
        {
            if (!this._result.HasValue)
            {
                this.IsValidating = true;
                this._result = this._session.Host.PendingBenefitValidation;
                this._session.Host.PendingBenefitValidation = BenefitValidationResult.OK;
                this.IsValidating = false;
            }
            return this._result.Value;
        }

        /// <summary>Drops the last result.</summary>
        public void RefreshValidation()
        {
            this._result = null;
        }

        /// <summary>Drops the last result.</summary>
        public void Reset()
        {
            this._result = null;
        }

        #endregion
    }
}
