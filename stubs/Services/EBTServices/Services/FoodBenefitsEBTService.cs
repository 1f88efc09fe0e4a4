// Stand-in for the EBT food benefits service: builds the economic unit's issuances from the benefits waiting in the data file.
using System;
using System.Linq;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// Puts the benefits waiting to be issued on the current economic unit's participants as new
    /// issuances, and gives the issuance settings (system parameters and host data) and alerts.
    /// </summary>
    public class FoodBenefitsEBTService : IFoodBenefitsEBTService
    {
        #region Fields

        private readonly EBTSession _session;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the session.
        /// </summary>
        public FoodBenefitsEBTService(EBTSession session)
        {
            this._session = session;
        }

        #endregion

        #region Properties

        /// <summary>True when FI.FoodIssuanceCycle is "Rolling".</summary>
        public bool IsRollingCycle
        {
            get { return this._session.IsYes("FI.FoodIssuanceCycle", "Rolling"); }
        }

        /// <summary>True when FI.ProrateAllowed is yes.</summary>
        public bool IsProrationAllowed
        {
            get { return this._session.IsYes("FI.ProrateAllowed"); }
        }

        /// <summary>True when FI.ProrateOverride is yes.</summary>
        public bool ProrationOverride
        {
            get { return this._session.IsYes("FI.ProrateOverride"); }
        }

        /// <summary>True when the host gives original (full) amounts always.</summary>
        public bool IsProrationAlwaysOriginal
        {
            get { return this._session.Host.ProrationAlwaysOriginal; }
        }

        /// <summary>True when the host prorates reissues to the current date.</summary>
        public bool IsReIssueProrationCurrent
        {
            get { return this._session.Host.ReissueProrationCurrent; }
        }

        /// <summary>True when the host forces a reissuance.</summary>
        public bool HasForcedReissue
        {
            get { return this._session.Host.ForcedReissue; }
        }

        /// <summary>True when a new issuance of the unit is a reissue ("REIS").</summary>
        public bool HasReissuedBenefits
        {
            get { return this.UnitIssuances.Any(issuance => issuance.isNew && issuance.EBTIssueTypeCd == "REIS"); }
        }

        /// <summary>True when the unit's participants have new issuances.</summary>
        public bool HasNewBenefits
        {
            get { return this.UnitIssuances.Any(issuance => issuance.isNew); }
        }

        /// <summary>True when an issued benefit of the unit was changed since it was issued.</summary>
        public bool HasChangedBenefits
        {
            get { return this.UnitIssuances.Any(issuance => !issuance.isNew && issuance.isChanged); }
        }

        /// <summary>True when a new issuance is for a participant not yet certified.</summary>
        public bool PreCertifiedIssuanceCreated
        {
            get { return this._session.UnitParticipants.Any(part => !part.LatestCertificationEndDt.HasValue && part.cParticipantEBTIssuanceList.Any(issuance => issuance.isNew)); }
        }

        /// <summary>Economic unit whose benefits are worked on.</summary>
        public cIncomeFamily CurrentIncomeFamily
        {
            get { return this._session.CurrentIncomeFamily; }
            set { this._session.CurrentIncomeFamily = value; }
        }

        /// <summary>True when the last initialization raised alerts.</summary>
        public bool HaveAlerts
        {
            get { return this.CurrentAlerts.Count > 0; }
        }

        /// <summary>Alerts of the last initialization.</summary>
        public ClientList<Alert> CurrentAlerts { get; } = new ClientList<Alert>();

        /// <summary>When set, the next initialization reloads from the last card action.</summary>
        public bool AutoReload { get; set; }

        /// <summary>ClinicServices.NumberofDaysBeforeArchivingEBTData.</summary>
        public int NumberofDaysBeforeArchivingEBTData
        {
            get { return this._session.IntegerParameter("ClinicServices.NumberofDaysBeforeArchivingEBTData"); }
        }

        /// <summary>ClinicServices.HeadofHouseholdLabelToUse.</summary>
        public string HeadofHouseholdLabelToUse
        {
            get { return this._session.Parameter("ClinicServices.HeadofHouseholdLabelToUse"); }
        }

        private System.Collections.Generic.IEnumerable<cParticipantEBTIssuance> UnitIssuances
        {
            get { return this._session.UnitParticipants.SelectMany(part => part.cParticipantEBTIssuanceList); }
        }

        #endregion

        #region Methods

        /// <summary>Clears the alerts and the reload request.</summary>
        public void Reset()
        {
            this.CurrentAlerts.Clear();
            this.AutoReload = false;
        }

        /// <summary>
        /// Puts the benefits waiting for the unit's participants on them as new issuances (in
        /// place of the new ones from before), alerts on over-age and deceased members, and works
        /// out the transfers pending; with AutoReload, it reloads from the card read.
        /// </summary>
        public void InitializeIssuances(bool showProrateTransfers, bool showFullAmount, bool showingOverAgeAndDeceased, bool packageSwitchCheck)
        {
            this._session.ReloadFromCard = this.AutoReload;
            this.RemoveAllNewIssuances();
            this.CurrentAlerts.Clear();
            foreach (cParticipant part in this._session.UnitParticipants)
            {
                foreach (cParticipantEBTIssuance issuance in this._session.BenefitsToIssue.Where(item => item.Part_ID == part.ID))
                {
                    issuance.isNew = true;
                    part.cParticipantEBTIssuanceList.Add(issuance);
                }
                if (part.IsOverAgedOrDeceased)
                {
                    this.CurrentAlerts.Add(new Alert { Title = part.FullNameFirstNameFirst, Alert = part.DeceasedDt.HasValue ? "Deceased: no further benefits" : "Over age: no further benefits", PartIsOverAgedorDeceased = true });
                }
            }
            this._session.RefreshTransfers();
        }

        /// <summary>Removes every new issuance from the participants.</summary>
        public void RemoveAllNewIssuances()
        {
            this._session.RemoveAllNewIssuances();
        }

        /// <summary>
        /// True when the participant is deceased, over age (a child's fifth birthday) or out of
        /// certification (ended or terminated and not reinstated) by the date.
        /// </summary>
        public bool IsParticipantUnavailable(cParticipant participant, DateTime firstUseDate)
        {
            DateTime date = firstUseDate.Date;
            cCertificationTermination termination = participant.LatestCertificationTermination;
            return (participant.DeceasedDt.HasValue && participant.DeceasedDt.Value.Date <= date)
                || (participant.CategoryCd == "C" && participant.BirthDt.HasValue && participant.BirthDt.Value.Date.AddYears(5) <= date)
                || (participant.LatestCertificationEndDt.HasValue && participant.LatestCertificationEndDt.Value.Date < date)
                || (termination != null && termination.EffectiveDt.Date <= date && !(termination.ReinstateDt.HasValue && termination.ReinstateDt.Value.Date <= date));
        }

        #endregion
    }
}
