using System;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Interface.Services
{
    /// <summary>
    /// Builds the food benefits (EBT issuances) of the current family and holds the issuance
    /// settings and alerts.
    /// </summary>
    public interface IFoodBenefitsEBTService
    {
        /// <summary>True when the issuance cycle is rolling (starts on the family's floating day).</summary>
        bool IsRollingCycle { get; }

        /// <summary>True when proration of issuances is allowed.</summary>
        bool IsProrationAllowed { get; }

        /// <summary>True when the user may override proration (issue in full).</summary>
        bool ProrationOverride { get; }

        /// <summary>True when proration always gives the original (full) amounts.</summary>
        bool IsProrationAlwaysOriginal { get; }

        /// <summary>True when reissues are prorated to the current date.</summary>
        bool IsReIssueProrationCurrent { get; }

        /// <summary>True when a reissuance is forced, which makes its override reason required.</summary>
        bool HasForcedReissue { get; }

        /// <summary>True when the last initialization made reissued benefits.</summary>
        bool HasReissuedBenefits { get; }

        /// <summary>True when new (unsaved) issuances exist.</summary>
        bool HasNewBenefits { get; }

        /// <summary>True when the last initialization changed benefits already issued.</summary>
        bool HasChangedBenefits { get; }

        /// <summary>True when a pre-certification issuance was created.</summary>
        bool PreCertifiedIssuanceCreated { get; }

        /// <summary>Economic unit whose benefits are worked on.</summary>
        cIncomeFamily CurrentIncomeFamily { get; set; }

        /// <summary>True when alerts were raised.</summary>
        bool HaveAlerts { get; }

        /// <summary>Alerts raised by the last initialization.</summary>
        ClientList<Alert> CurrentAlerts { get; }

        /// <summary>When set, the next initialization reloads from the last card action.</summary>
        bool AutoReload { get; set; }

        /// <summary>Days after which EBT data counts as archived; zero or less turns archiving off.</summary>
        int NumberofDaysBeforeArchivingEBTData { get; }

        /// <summary>Label used for the head of household.</summary>
        string HeadofHouseholdLabelToUse { get; }

        /// <summary>Resets the state kept for a previous view.</summary>
        void Reset();

        /// <summary>
        /// Builds the participants' issuances (new ones flagged isNew) for the current economic unit.
        /// </summary>
        void InitializeIssuances(bool showProrateTransfers, bool showFullAmount, bool showingOverAgeAndDeceased, bool packageSwitchCheck);

        /// <summary>Removes every new (unsaved) issuance from the participants.</summary>
        void RemoveAllNewIssuances();

        /// <summary>True when the participant cannot receive benefits for the period starting on the date.</summary>
        bool IsParticipantUnavailable(cParticipant participant, DateTime firstUseDate);
    }
}
