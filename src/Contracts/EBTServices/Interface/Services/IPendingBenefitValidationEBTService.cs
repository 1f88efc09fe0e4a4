using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;

namespace TALMEBEX.EBTServices.Interface.Services
{
    /// <summary>
    /// Checks the economic unit for benefits not yet sent to the card.
    /// </summary>
    public interface IPendingBenefitValidationEBTService
    {
        /// <summary>True while a validation (which may read the card) is running.</summary>
        bool IsValidating { get; }

        /// <summary>Checks for pending benefits.</summary>
        BenefitValidationResult Validate();

        /// <summary>Drops the last result so the next check starts afresh.</summary>
        void RefreshValidation();

        /// <summary>Resets the state kept for a previous view.</summary>
        void Reset();
    }
}
