using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.VisualBasic;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.Services;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.ErrorMessageController.Interface.Services;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.Infrastructure.Interface.WICExtensions;
using TALMEBEX.Infrastructure.Library.Services;
using TALMEBEX.SignatureCaptureController.Interface;
using TALMEBEX.SignatureCaptureController.Interface.BusinessEntities;
using TALMEBEX.SignatureCaptureController.Interface.Services;
using TALMEBEX.SystemAdminCSProxyService;

namespace TALMEBEX.FoodBenefitsEBT
{
    /// <summary>
    /// Much of what this presenter reports lives in the injected services, and many properties
    /// below only forward to them; the reason-code lists are the only lists cached here across
    /// calls, kept for the presenter's lifetime.
    /// </summary>
    public class FoodBenefitsEBTViewPresenter : ClinicServicePresenter<IFoodBenefitsEBTView>
    {
        #region -- Services --
        /// <summary>
        /// Benefit service: holds the proration settings, the alerts, the current income family and
        /// the AutoReload flag that LoadEBTView and the AutoReload property read and write.
        /// </summary>
        private IFoodBenefitsEBTService _benefitEBTService;
        /// <summary>
        /// Issue service: card-read state, online and offline state, transfers, and the actual
        /// writing of benefits in IssueBenefits.
        /// </summary>
        private IFoodIssuanceEBTService _issueEBTService;
        /// <summary>
        /// Distribution service: buffers issuances added or deleted on screen. LoadEBTView empties
        /// both buffers after each load, while AutoShowEUBalanceToIssuePopup and the visibility
        /// checks read them.
        /// </summary>
        private IDistributionPurchaseEBTService _distEBTService;
        /// <summary>
        /// Validation service: its Validate result drives DoesEUHaveUnsentBenefits, its
        /// IsValidating flag stops OnAfterCardAccess from acting, and LoadEBTView refreshes it on
        /// every load.
        /// </summary>
        private IPendingBenefitValidationEBTService _validService;
        /// <summary>
        /// Set in the constructor; supplies the benefit family behind CurrentBenefitFamily and the
        /// ShowingOverAgeAndDeceased switch used throughout.
        /// </summary>
        private IClinicServicesDataModuleService _service;
        private ICodeService _codeService;
        /// <summary>
        /// Not injected: it is fetched from the work item in OnViewReady, so every message helper
        /// depends on OnViewReady having run first.
        /// </summary>
        private IErrorMessageService _errorService;
        private ISignatureCaptureService _signatureService;
        private ISystemAdminClinicService _systemAdminClinicService;
        private WorkItem _workitem;
        private IEntityTranslatorService _translator;


        [ServiceDependency]
        public ICodeService CodeService
        {
            set { this._codeService = value; }
        }

        [ServiceDependency]
        public ISignatureCaptureService CaptureService
        {
            set { this._signatureService = value; }
        }

        [ServiceDependency]
        public ISystemAdminClinicService SACSService
        {
            set { this._systemAdminClinicService = value; }
        }

        [ServiceDependency]
        public WorkItem MyWorkItem
        {
            set { this._workitem = value; }
        }

        [ServiceDependency]
        public IFoodBenefitsEBTService FoodEBTService
        {
            set
            {
                _benefitEBTService = value;
                // Reset runs as soon as the service is injected, so state it held before is
                // cleared before this presenter reads it; the three setters below do the same for
                // their services.
                _benefitEBTService.Reset();
            }
        }

        [ServiceDependency]
        public IFoodIssuanceEBTService IssueEBTService
        {
            set
            {
                _issueEBTService = value;
                _issueEBTService.Reset();
            }
        }

        [ServiceDependency]
        public IDistributionPurchaseEBTService DistributionEBTService
        {
            set
            {
                _distEBTService = value;
                _distEBTService.Reset();
            }
        }

        [ServiceDependency]
        public IPendingBenefitValidationEBTService BenefitValidationEBTService
        {
            set
            {
                _validService = value;
                _validService.Reset();
            }
        }

        #endregion //Services
        #region -- Local Services --

        /// <summary>
        /// Filled on the first read of ActiveProrationOverrideReasonCodes and not reset anywhere in
        /// this class, so later changes to code list 112 are not seen by this presenter.
        /// </summary>
        private ClientList<cCode> _activeProrationOverrideReasonCodes = null;

        /// <summary>
        /// Filled on the first read of ActiveReissueProrationOverrideReasonCodes from code list 190
        /// and kept for the presenter's lifetime.
        /// </summary>
        private ClientList<cCode> _activeReissueProrationOverrideReasonCodes = null;

        /// <summary>
        /// Filled on the first read of ActiveMailReasonCodes from code list 86 and kept for the
        /// presenter's lifetime.
        /// </summary>
        private ClientList<cCode> _activeMailReasonCodes = null;

        #endregion // Local Services

        /// <summary>
        /// For a non-rolling cycle the day is 1, so any date in March 2024 gives 1 March 2024; with
        /// a rolling cycle and a floating day of 15 it gives 15 March 2024.
        /// </summary>
        public DateTime CurrentIssueDate
        {
            get
            {
                DateTime currDate = DateTime.Now.Date;
                // The day comes from CurrentIssueDay, which for a rolling cycle is the family's
                // floating day; a floating day past the end of the current month (for example 31
                // in a 30-day month) gives the month's last day.
                return new DateTime(currDate.Year, currDate.Month, Math.Min(this.CurrentIssueDay, DateTime.DaysInMonth(currDate.Year, currDate.Month)));
            }
        }

        public int CurrentIssueDay
        {
            get
            {
                int issuance_day = 1;
                // The day stays 1 unless the cycle is rolling and the family's floating day is
                // positive; a floating day of 0 or below also falls back to 1.
                if (_benefitEBTService.IsRollingCycle)
                {
                    int floatingDayToUse = this._service.BenefitFamily.FamilyFloatingDayToUse;
                    if (floatingDayToUse > 0)
                    {
                        issuance_day = floatingDayToUse;
                    }
                }
                return issuance_day;
            }
        }

        public bool AreTransfersPending
        {
            get { return _issueEBTService.AnyTransfersPending; }
        }

        public bool DoesTransferRequireCardRead
        {
            get { return _issueEBTService.DoesTransferRequireCardRead; }
        }

        public bool HasCardBeenRead
        {
            get { return _issueEBTService.HasCardBeenRead; }
        }

        public bool HasReissuedBenefits
        {
            get { return _benefitEBTService.HasReissuedBenefits; }
        }

        public Guid CurrentStfpID
        {
            get { return this._issueEBTService.CurrentStfpID; }
        }

        public cBenefitFamily CurrentBenefitFamily
        {
            get { return this._service.BenefitFamily; }
        }

        public bool HasNewBenefits
        {
            get { return _benefitEBTService.HasNewBenefits; }
        }

        public bool ShowingOverAgeAndDeceased
        {
            get { return this._service.ShowingOverAgeAndDeceased; }
        }

        private ClientList<cIncomeFamily> _economicUnits = new ClientList<cIncomeFamily>();

        /// <summary>
        /// The same list instance is cleared and refilled from the family's income families on
        /// every read, so a caller still holding an earlier result sees its contents replaced.
        /// </summary>
        internal ClientList<cIncomeFamily> EconomicUnits
        {
            get
            {
                this._economicUnits.Clear();
                this._economicUnits.AddRange(this.CurrentBenefitFamily.cIncomeFamilyList);
                return this._economicUnits;
            }
        }

        /// <summary>
        /// Stored on the benefit service, so both Get...Formatted methods filter by whatever unit
        /// was last set here; with no unit set, neither adds any participant's packages.
        /// </summary>
        internal cIncomeFamily SelectedIncomeFamily
        {
            get { return this._benefitEBTService.CurrentIncomeFamily; }
            set { this._benefitEBTService.CurrentIncomeFamily = value; }
        }

        internal cEBTCard EUCurrentActiveCard
        {
            get
            {
                return this._issueEBTService.MostRecentActiveCard;
            }
        }

        internal cEBTCard EUCurrentHotCard
        {
            get
            {
                return this._issueEBTService.MostRecentHotCard;
            }
        }

        internal ClientList<cCode> MailReasonCodes
        {
            get
            {
                // Fetched from the code service on every read, not cached; ActiveMailReasonCodes
                // keeps a filtered copy.
                return this._codeService.GetCodeList(86, true).cCodeList;
            }
        }

        internal ClientList<cCode> ActiveMailReasonCodes
        {

            get
            {

                // Filtered once: the first read keeps only entries whose Status is "A"
                // (FindIntheList copies the matches into activeCodeList), and later reads return
                // that same list.
                if (this._activeMailReasonCodes == null)
                {
                    ClientList<cCode> mailReasonList = this.MailReasonCodes;
                    ClientList<cCode> activeCodeList = new ClientList<cCode>();
                    Hashtable whereParameters = new Hashtable();
                    whereParameters.Add("Status", "A");
                    mailReasonList.FindIntheList(whereParameters, activeCodeList);
                    this._activeMailReasonCodes = activeCodeList;
                }
                return this._activeMailReasonCodes;
            }
        }

        internal ClientList<cCode> FILevelToSeeCodes
        {
            get
            {

                // Code list 58 is fetched anew on each read, and then every entry whose AssignedCd
                // equals "4" is dropped.
                var codeServiceCodes = this._codeService.GetCodeList(58, true).cCodeList;
                var codeToRemoveSvcCodes = new ClientList<cCode>();
                foreach (var codeSvc in codeServiceCodes)
                {
                    if (codeSvc.AssignedCd.IsEqual("4"))
                    {
                        codeToRemoveSvcCodes.Add(codeSvc);
                    }
                }

                // Matches are gathered first and removed in this second loop, so the list is not
                // modified while the first foreach walks it.
                foreach (var codeSvcR in codeToRemoveSvcCodes)
                {
                    codeServiceCodes.Remove(codeSvcR);
                }

                codeToRemoveSvcCodes.Clear();

                return codeServiceCodes;
            }
        }


        internal ClientList<cCode> ActiveFILevelToSeeCodes
        {

            get
            {

                // Unlike the other Active... lists, this one is rebuilt on every read by applying
                // the same Status "A" filter to a fresh FILevelToSeeCodes result.
                ClientList<cCode> fiLevelToSeeList = this.FILevelToSeeCodes;
                ClientList<cCode> activeCodeList =
                    new ClientList<cCode>();
                Hashtable whereParameters = new Hashtable();
                whereParameters.Add("Status", "A");
                fiLevelToSeeList.FindIntheList(whereParameters, activeCodeList);
                return activeCodeList;
            }
        }


        internal ClientList<cCode>
 ProrationOverrideReasonCodes
        {
            get
            {
                return this._codeService.GetCodeList(112, true).cCodeList;
            }
        }

        internal ClientList<cCode>
 ActiveProrationOverrideReasonCodes
        {

            get
            {

                // Same lazy Status "A" filter as ActiveMailReasonCodes, applied once to code list
                // 112.
                if (this._activeProrationOverrideReasonCodes == null)
                {
                    ClientList<cCode> overrideReasonList = this.ProrationOverrideReasonCodes;
                    ClientList<cCode> activeCodeList =
                        new ClientList<cCode>();
                    Hashtable whereParameters = new Hashtable();
                    whereParameters.Add("Status", "A");
                    overrideReasonList.FindIntheList(whereParameters, activeCodeList);
                    this._activeProrationOverrideReasonCodes = activeCodeList;
                }

                return this._activeProrationOverrideReasonCodes;
            }
        }

        internal ClientList<cCode> ReissueProrationOverrideReasonCodes
        {
            get
            {
                return this._codeService.GetCodeList(190, true).cCodeList;
            }
        }

        internal ClientList<cCode> ActiveReissueProrationOverrideReasonCodes
        {

            get
            {

                // Same lazy Status "A" filter, applied once to code list 190.
                if (this._activeReissueProrationOverrideReasonCodes == null)
                {
                    ClientList<cCode> overrideReasonList = this.ReissueProrationOverrideReasonCodes;
                    ClientList<cCode> activeCodeList =
                        new ClientList<cCode>();
                    Hashtable whereParameters = new Hashtable();
                    whereParameters.Add("Status", "A");
                    overrideReasonList.FindIntheList(whereParameters, activeCodeList);
                    this._activeReissueProrationOverrideReasonCodes = activeCodeList;
                }

                return this._activeReissueProrationOverrideReasonCodes;
            }
        }

        internal bool PrecertBenefitCreated
        {
            get { return this._benefitEBTService.PreCertifiedIssuanceCreated; }
        }

        internal bool ReIssueEnabled
        {
            // Both conditions must hold: reissue rows are showing for the current period, and the
            // user holds the reissue proration override permission.
            get { return this.ReissuanceVisible && this.ReissueProrationPermission; }
        }

        internal bool ReissueProrationPermission
        {
            get
            {
                bool allowReissueProration = false;
                // The access check is scoped to the family's local agency and clinic (see
                // SetSecurity); when no access object comes back, the permission is treated as
                // denied.
                IUnitAccess reissuanceOverrideAccess = this.SetSecurity("FD ReIssuance Current Proration Override", true);
                if (reissuanceOverrideAccess != null)
                {
                    allowReissueProration = reissuanceOverrideAccess.CanExecute;
                }

                return allowReissueProration;
            }
        }

        internal bool IssueEnabled
        {
            get
            {

                // Starts from IssuanceVisible and then also requires a matching pending issuance,
                // so a visible issue control can still be disabled.
                bool issueEnabled = this.IssuanceVisible;
                if (issueEnabled)
                {
                    // A new issuance qualifies only if its type is "ISSU", its ProrationCd is not
                    // "F", and its first-use date falls on the issue service's current period
                    // issuance date; with no such issuance, issuing is disabled.
                    DateTime currDate = this._issueEBTService.CurrentPeriodIssuanceDate;

                    var issue = (from cParticipantEBTIssuance it in this._distEBTService.NewIssuances
                                 where it.EBTIssueTypeCd == "ISSU" && it.ProrationCd != "F" && it.FirstUseDt.HasValue && it.FirstUseDt.Value.Date == currDate
                                 select it).FirstOrDefault();

                    if (issue == null)
                        issueEnabled = false;

                }

                return issueEnabled;

            }
        }

        internal bool IssuanceVisible
        {
            get
            {

                // Hidden unless proration is allowed; when it is, visibility follows the
                // ProrationOverride setting. Example: proration allowed and ProrationOverride
                // false gives false.
                bool issueVisibile = false;

                //if the user has proration then let them decide when to issue
                //otherwise (aka proration always original/full) default to current issuance
                if (this._benefitEBTService.IsProrationAllowed)
                {
                    issueVisibile = _benefitEBTService.ProrationOverride;
                }
                return issueVisibile;


            }
        }

        internal bool ReissuanceVisible
        {
            get
            {

                bool reissueVisbile = false;

                // Visible only when proration is allowed, reissue proration applies to the current
                // period, and a new "REIS" issuance starts on the current period issuance date;
                // failing any one of the three gives false.
                if (this._benefitEBTService.IsProrationAllowed)
                {
                    reissueVisbile = this._benefitEBTService.IsReIssueProrationCurrent;
                }

                if (reissueVisbile)
                {
                    DateTime currDate = this._issueEBTService.CurrentPeriodIssuanceDate;

                    var issue = (from cParticipantEBTIssuance it in this._distEBTService.NewIssuances
                                 where it.EBTIssueTypeCd == "REIS" && it.FirstUseDt.HasValue && it.FirstUseDt.Value.Date == currDate
                                 select it).FirstOrDefault();

                    if (issue == null)
                        reissueVisbile = false;

                }

                return reissueVisbile;

            }
        }

        internal bool? SelectOriginalForPart { get; set; }

        internal bool SelectedCurrent
        {
            set { this._selectedCurrent = value; }
        }

        internal bool EnableReIssueReason
        {
            get
            {
                return this._benefitEBTService.HasForcedReissue;
            }
        }

        internal Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue
        {
            get { return this._distEBTService.ItemsToIssue; }
        }

        internal Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToTransfer
        {
            get { return this._issueEBTService.ItemsToTransfer; }
        }

        internal Dictionary<IssuanceDates, ClientList<IssuanceItem>> DisplayItemsToTransfer
        {
            get { return this._issueEBTService.DisplayItemsToTransfer; }
        }

        internal Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> EUBalanceToIssueItems
        {
            get { return this._distEBTService.EUBalanceToIssueItems; }
        }

        internal bool FIProrateAllowed
        {
            get { return this._benefitEBTService.IsProrationAllowed; }
        }

        internal bool ReissueProrationCurrent
        {
            get { return this._benefitEBTService.IsReIssueProrationCurrent; }
        }

        internal bool AutoShowEUBalanceToIssuePopup
        {
            get
            {
                bool showPopup = false;
                // Filled by ItemsToIssueQuantitiesChanged through its ref parameter; it then
                // chooses between a full reload and a reissue-only popup.
                bool itemQtiesChanged = false;
                // The suppressed validation gives true only for the blocking results, so this
                // branch runs for the OK, FB-pending, MD-pending or unmatched results.
                if (!this.DoesEUHaveUnsentBenefits(true))
                {

                    // && binds tighter than ||, so this reads as (online, active card present and
                    // card read) or (offline and card read): when online, an active card is
                    // required in addition to the card read, while offline only the card read
                    // counts.
                    if (this.IsOnline && this.EUCurrentActiveCard != null && this.HasCardBeenRead || this.IsOffline && this.HasCardBeenRead) //If you've read a card you should have an EUCard
                    {
                        // The popup is considered only when the issue service returns true here;
                        // that return value and the ref flag are separate results.
                        if (this._issueEBTService.ItemsToIssueQuantitiesChanged(ref itemQtiesChanged))
                        {
                            // With no pending new or deleted issuances, or with changed
                            // quantities, the view is reloaded first so ItemsToIssue is rebuilt,
                            // and the popup shows only if anything is left to issue. Otherwise, a
                            // pending reissue or a deleted issuance of another kind is enough to
                            // show it.
                            if ((this._distEBTService.NewIssuances.Count == 0 && this._distEBTService.DeletedIssuances.Count == 0) ||
                                itemQtiesChanged)
                            {
                                // Setting AutoReload first makes LoadEBTView skip its second
                                // InitializeIssuances pass, and LoadEBTView clears the flag again
                                // before it returns. Reading this property can therefore reload
                                // the view as a side effect.
                                this.AutoReload = true;
                                this.LoadEBTView();
                                if (this._distEBTService.ItemsToIssue.Count > 0)
                                    showPopup = true;
                            }
                            else if (this.HasDeletedReissuesOrReloads || this.HasNewReissues)
                            {
                                showPopup = true;
                            }
                        }
                    }
                }
                return showPopup;
            }
        }


        private bool HasNewReissues
        {
            get
            {
                // True if any pending new issuance has type "REIS".
                return this._distEBTService.NewIssuances.Exists(ni => ni.EBTIssueTypeCd == "REIS");
            }
        }

        private bool HasDeletedReissuesOrReloads
        {
            get
            {
                bool bDelReissues = false;
                var deletes = this._distEBTService.DeletedIssuances;
                if (deletes.Count > 0)
                {
                    // True when at least one deleted issuance has a type other than "ISSU" or
                    // "REMO". Example: deletes of types ISSU and REIS give FindAll a count of 1
                    // against 2, so the result is true; deletes of only ISSU and REMO give false.
                    if (deletes.FindAll(di => di.EBTIssueTypeCd == "ISSU" || di.EBTIssueTypeCd == "REMO").Count != deletes.Count)
                    {
                        bDelReissues = true;
                    }
                }

                return bDelReissues;
            }
        }


        public bool HasIssuancesToWrite
        {
            get { return this._issueEBTService.HasAnythingToWrite; }
        }
        #region -- Events --
        /// <summary>
        /// Backing delegates for the published events below. The event accessors add and remove
        /// handlers here, and each raise site checks for null first, so publishing with no
        /// subscribers does nothing.
        /// </summary>
        private EventHandler<EventArgs<cParticipant>> LoadParticipantDetailPopupEvent;
        private EventHandler<EventArgs<String, List<BenefitsData>>> OnPrintJustIssuedBenefitsOnlineEvent;
        private EventHandler<EventArgs> BeforeProcessEvent;
        private EventHandler<EventArgs> AfterProcessEvent;
        private EventHandler<EventArgs> BringFoodBenefitsAlertsToFrontEvent;

        //loads the participant popup
        [EventPublication("ParticipantDetailPopup", PublicationScope.Global)]
        public event EventHandler<EventArgs<cParticipant>> LoadParticipantDetailPopup
        {
            add { LoadParticipantDetailPopupEvent += value; }
            remove { LoadParticipantDetailPopupEvent -= value; }
        }

        [EventPublication("PrintJustIssuedBenefitsOnline", PublicationScope.Global)]
        public event EventHandler<EventArgs<String, List<BenefitsData>>> OnPrintJustIssuedBenefitsOnline
        {
            add { OnPrintJustIssuedBenefitsOnlineEvent += value; }
            remove { OnPrintJustIssuedBenefitsOnlineEvent -= value; }
        }

        [EventPublication("BeforeProcess", PublicationScope.Global)]
        public event EventHandler<EventArgs> BeforeProcess
        {
            add { BeforeProcessEvent += value; }
            remove { BeforeProcessEvent -= value; }
        }

        [EventPublication("AfterProcess", PublicationScope.Global)]
        public event EventHandler<EventArgs> AfterProcess
        {
            add { AfterProcessEvent += value; }
            remove { AfterProcessEvent -= value; }
        }

        [EventPublication("BringToFrontFoodBenefitsAlerts", PublicationScope.Global)]
        public event EventHandler<EventArgs> BringFoodBenefitsAlertsToFront
        {
            add { BringFoodBenefitsAlertsToFrontEvent += value; }
            remove { BringFoodBenefitsAlertsToFrontEvent -= value; }
        }

        //pops the eu balance to issue
        [EventPublication("EUBalanceToIssuePopup", PublicationScope.Global)]
        public event EventHandler<EventArgs> EUBalanceToIssuePopup;

        /// <summary>
        /// Setting WriteIssuance is how CheckForAutoEUBalanceToIssuePopup learns the user
        /// confirmed. That method clears the flag, publishes the popup and reads the flag right
        /// after, so a response has to arrive before that publish returns for benefits to be
        /// written. The first and second values become the manual adjustment reason code and text
        /// that IssueBenefits passes on.
        /// </summary>
        [EventSubscription("EUBalanceToIssueReponse", ThreadOption.UserInterface)]
        public void EUBalanceToIssueResponseEventHandler(object sender, EventArgs<String, String> e)
        {
            this.WriteIssuance = true;
            this.View.ManAdjustReasonCode = e.First;
            this.View.ManAdjustReason = e.Second;
        }

        #region Read Card

        [EventSubscription("AfterCardAccess")]
        public void OnAfterCardAccess(object sender,
            EventArgs<CardAccess, bool, string> e)
        {
            // Acts only on a successful read (second value true) of type Read, and not while the
            // validation service is itself validating.
            if (!this._validService.IsValidating
                && e.First == CardAccess.Read
                && e.Second)
            {



                // When the third value equals "A", nothing further happens; any other value leads
                // to signature capture and a receipt print request.
                if (e.Third != "A")
                {
                    // The signature is captured before printing; when a signature is saved, the
                    // benefit service's new issuances are discarded as well.
                    this.CaptureBenefitAcknowledgementSignature();

                    // With no active card the receipt goes out without a card number.
                    EventArgs<String, List<BenefitsData>> eventArgs = new EventArgs<string, List<BenefitsData>>(this.EUCurrentActiveCard?.CardNr.ToString(), _issueEBTService.LatestBenefits);
                    // Any exception thrown by a print subscriber is caught here and reported as a
                    // printer problem, so it does not propagate out of the card-access handler.
                    try
                    {
                        if (this.OnPrintJustIssuedBenefitsOnlineEvent != null)
                        {
                            this.OnPrintJustIssuedBenefitsOnlineEvent(this, eventArgs);
                        }
                    }
                    catch (System.Exception)
                    {
                        MessageBox.Show("There was an error printing the receipt.  Please check your printer settings", "Print Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

        }

        #endregion // Read Card

        [EventSubscription("IssuanceChanged", ThreadOption.UserInterface)]
        public void OnIssuanceChanged(object sender, EventArgs<cParticipantEBTIssuance, bool> e)
        {
            this.View.IssuanceChanged(e.First, e.Second);
        }

        #region -- Package Switching --

        [EventSubscription("PackageSwitchingOccurred", ThreadOption.UserInterface)]
        public void OnPackageSwitchingOccurred(object sender, EventArgs<Dictionary<string, Dictionary<DateTime, bool>>> e)
        {
            // Display is left to the base presenter; this view is not reloaded here.
            base.DisplayPackageSwitchingChanges(e.Data);
        }

        #endregion // package switching

        /// <summary>
        /// Both close events discard every issuance still marked isNew from each current
        /// participant, so unsaved additions do not stay on the family after the view closes.
        /// </summary>
        [EventSubscription("Close", ThreadOption.UserInterface)]
        [EventSubscription("CloseYourView", ThreadOption.UserInterface)]
        public void CloseFoodBenefitsView(object sender, EventArgs<Boolean> e)
        {
            if (this.CurrentBenefitFamily != null)
            {
                foreach (cParticipant part in this.CurrentBenefitFamily.CurrentParticipants)
                {
                    this.RemovePreviouslyAddedIssuances(part);
                }
            }
        }

        /// <summary>
        /// Same cleanup as the overload above, for the event that carries no Boolean argument.
        /// </summary>
        [EventSubscription("CloseYourCSView", ThreadOption.UserInterface)]
        public void CloseFoodBenefitsView(object sender, EventArgs e)
        {
            if (this.CurrentBenefitFamily != null)
            {
                foreach (cParticipant part in this.CurrentBenefitFamily.CurrentParticipants)
                {
                    this.RemovePreviouslyAddedIssuances(part);
                }
            }
        }

        [EventSubscription("ShowOverAgeAndDeceased", ThreadOption.UserInterface)]
        public void OnShowingOverAgeAndDeceased(object sender, System.EventArgs e)
        {
            // Reloads so the grouping methods and alerts pick up the data module's
            // ShowingOverAgeAndDeceased setting.
            this.LoadEBTView();
        }

        [EventSubscription("TransferOnSetup", ThreadOption.UserInterface)]
        public void TransferredOnSetup(object sender, EventArgs<List<BenefitsData>, Guid> e)
        {
            Guid benID = e.Second;
            List<BenefitsData> benefitDetails = e.First;

        }

        #endregion //Events
        #region Fields

        private string _fiProrateTransfers = String.Empty;
        private Dictionary<cParticipantEBTIssuance, bool> _storedIssuanceChanges = new Dictionary<cParticipantEBTIssuance, bool>();
        private bool _selectedCurrent;
        /// <summary>
        /// Set to true only by EUBalanceToIssueResponseEventHandler, and cleared by
        /// CheckForAutoEUBalanceToIssuePopup before it raises the popup.
        /// </summary>
        internal bool WriteIssuance;
        private bool _suspendIssuanceUpdate;

        #endregion //Fields
        //
        /// <summary>
        /// Default Controller used to instantiate a new instance of a view/presenter pair off the event broker
        /// </summary>
        public FoodBenefitsEBTViewPresenter([ServiceDependency] IClinicServicesDataModuleService service, [ServiceDependency] IEntityTranslatorService translator)
        {
            // The data-module service supplies the benefit family used by nearly every member; the
            // EBT, code, signature and work item services come in through the property setters
            // above instead.
            _service = service;
            _translator = translator;
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
            //Make sure no participants are included as pending
            //BR-1059
            if (this.CurrentBenefitFamily != null)
            {
                foreach (cParticipant part in this.CurrentBenefitFamily.CurrentParticipants)
                {
                    part.IncludePending = false;
                }
            }
            // Fetched here rather than injected, so ShowScreenErrors, ShowErrorMessagebox and the
            // other message helpers depend on this line having run.
            _errorService = this.WorkItem.Services.Get<IErrorMessageService>(true);

            this.AddFoodBenefitsAlerts();
            this.ClearFoodBenefitsAlerts();

            // firstTime resets the card service and formats the view and the proration buttons;
            // packageSwitchCheck is passed on to InitializeIssuances.
            LoadEBTView(true, true);
        }

        protected override void OnRefreshFamily()
        {
            // A family refresh reloads with default flags, so the card service is not reset and
            // the initial formatting is skipped.
            this.LoadEBTView();
        }

        protected override bool Save()
        {

            // Pending new issuances are cleared from the benefit service before SaveBenefitFamily
            // runs, and the view is reloaded whatever the save result.
            this._benefitEBTService.RemoveAllNewIssuances();
            bool bSaved = this.SaveBenefitFamily();
            this.LoadEBTView();
            return bSaved;
        }

        public override void OnChangingCSUIArea(object sender, EventArgs<string, bool> e)
        {
            if (this.CurrentBenefitFamily != null)
            {
                // Leaving this area drops pending new issuances and hides the alerts before the
                // base class switches areas; with no family loaded, only the alerts are hidden.
                this._benefitEBTService.RemoveAllNewIssuances();
            }
            this.HideFoodBenefitAlerts();

            base.OnChangingCSUIArea(sender, e);
        }

        public override void OnCloseView()
        {

            if (this.CurrentBenefitFamily != null)
            {
                // Closing follows the same order as changing area: drop new issuances when a
                // family is loaded, hide alerts, then let the base class close.
                this._benefitEBTService.RemoveAllNewIssuances();
            }
            this.HideFoodBenefitAlerts();
            base.OnCloseView();
        }

        public override bool CheckAndSaveForUIOutputPrompt()
        {
            bool okToProceed = true;
            if (this.CurrentBenefitFamily != null)
            {
                // Unwritten benefits block the action and show message 10138; otherwise pending
                // new issuances are dropped. Because of the short-circuit, the base check runs
                // only when this one passes.
                okToProceed = !this.UnwrittenBenefits();
                if (okToProceed)
                {
                    this._benefitEBTService.RemoveAllNewIssuances();
                }
            }
            return okToProceed && base.CheckAndSaveForUIOutputPrompt();
        }

        public override bool CheckAndSaveForCardActivities(bool propogate)
        {
            bool okToProceed = true;
            if (this.CurrentBenefitFamily != null)
            {
                // Same gate as CheckAndSaveForUIOutputPrompt, applied before card activities.
                okToProceed = !this.UnwrittenBenefits();
                if (okToProceed)
                {
                    this._benefitEBTService.RemoveAllNewIssuances();
                }
            }

            return okToProceed && base.CheckAndSaveForCardActivities(true);
        }


        /// <summary>
        /// Buffered in the distribution service; LoadEBTView empties these buffers, so they hold
        /// only changes made since the last load.
        /// </summary>
        public void AddToDeletedIssuances(cParticipantEBTIssuance issuance)
        {
            this._distEBTService.AddToDeletedIssuances(issuance);
        }

        public void AddToNewIssuances(cParticipantEBTIssuance issuance)
        {
            this._distEBTService.AddToNewIssuances(issuance);
        }

        public bool ReadCard()
        {
            bool bRead = false;
            try
            {
                // A CardServiceReadCardException is swallowed and reported as false, the same as
                // an unsuccessful read; other exceptions propagate.
                bRead = this._issueEBTService.ReadItemsOnCard();
            }
            catch (CardServiceReadCardException)
            {
            }

            return bRead;
        }

        public bool IsPendingTransfer(DateTime firstDate)
        {
            return this._issueEBTService.TransferDatePending(firstDate);
        }

        internal void CallLockMouse()
        {
            this.LockMouse();
        }

        internal void CallUnLockMouse()
        {
            this.UnLockMouse();
        }

        /// <summary>
        /// True for NoPackages and the two VA results, which hold the card actions back; false for
        /// OK, FB and MD pending or any value not listed. Messages and a reload happen only when
        /// suppressMessage is false.
        /// </summary>
        internal bool DoesEUHaveUnsentBenefits(bool suppressMessage = false)
        {
            // Validate runs on every call. With suppressMessage false, each non-OK result shows
            // its message and reloads the view, which in turn refreshes validation.
            bool hasIssuancesToWrite = false;

            switch (this._validService.Validate())
            {
                // The blocking results show an error icon, while the FB and MD pending results use
                // an information icon and still return false.
                case BenefitValidationResult.NoPackages:
                    hasIssuancesToWrite = true;
                    if (!suppressMessage)
                    {
                        MessageBox.Show(this._errorService.GetErrorMessage(9600).PublicErrorDc, "Pending Benefits", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.LoadEBTView();
                    }
                    break;
                case BenefitValidationResult.FBBenefitsPending:
                    if (!suppressMessage)
                    {
                        MessageBox.Show(this._errorService.GetErrorMessage(9610).PublicErrorDc, "Pending Benefits", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.LoadEBTView();
                    }
                    break;
                case BenefitValidationResult.MDBenefitsPending:
                    if (!suppressMessage)
                    {
                        MessageBox.Show(this._errorService.GetErrorMessage(9611).PublicErrorDc, "Pending Benefits", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.LoadEBTView();
                    }
                    break;
                case BenefitValidationResult.VARemoveBenefitsPending:
                    hasIssuancesToWrite = true;
                    if (!suppressMessage)
                    {
                        MessageBox.Show(this._errorService.GetErrorMessage(9612).PublicErrorDc, "Pending Benefits", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.LoadEBTView();
                    }
                    break;
                case BenefitValidationResult.VABenefitsPending:
                    hasIssuancesToWrite = true;
                    if (!suppressMessage)
                    {
                        MessageBox.Show(this._errorService.GetErrorMessage(9613).PublicErrorDc, "Pending Benefits", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.LoadEBTView();
                    }
                    break;
                case BenefitValidationResult.OK:
                    break;

            }
            return hasIssuancesToWrite;
        }


        internal void ShowScreenErrors(bool validOverride, bool validOriginal, bool validMail, bool validSelect)
        {
            // Each failed check adds one message: message 9001 formatted with the field name for
            // the three reasons, and message 10223 with "Economic Unit" for the selection.
            // Example: validOverride false and validMail false give two messages, one for
            // "Override Reason" and one for "Mailed Reason".
            ClientList<cErrorMessage> errorList = new ClientList<cErrorMessage>();
            if (!validOverride)
            {
                cErrorMessage errMsg = this._errorService.GetErrorMessage(9001);
                errMsg.PublicErrorDc = string.Format(errMsg.PublicErrorDc, "Override Reason");
                errorList.Add(errMsg);
            }

            if (!validOriginal)
            {
                cErrorMessage errMsg = this._errorService.GetErrorMessage(9001);
                errMsg.PublicErrorDc = string.Format(errMsg.PublicErrorDc, "Original Reason");
                errorList.Add(errMsg);

            }

            if (!validMail)
            {
                cErrorMessage errMsg = this._errorService.GetErrorMessage(9001);
                errMsg.PublicErrorDc = string.Format(errMsg.PublicErrorDc, "Mailed Reason");
                errorList.Add(errMsg);
            }

            if (!validSelect)
            {
                cErrorMessage errMsg = this._errorService.GetErrorMessage(10223);
                errMsg.PublicErrorDc = string.Format(errMsg.PublicErrorDc, "Economic Unit");
                errorList.Add(errMsg);
            }

            // A non-empty list is sent as system messages, while an empty one clears earlier
            // messages, so a call with all checks passing removes errors shown before.
            if (errorList != null && errorList.Count() > 0)
            {
                this.SendSystemMessages(errorList);
            }
            else
            {
                this.ClearSystemMessages();
            }
            //show popup if needed
            if (errorList == null || errorList.Count == 0)
            {
                // The alerts panel is asked to come to the front only when every check passed and
                // the benefit service has alerts.
                if (this._benefitEBTService.HaveAlerts)
                {
                    EventArgs<bool> bringFrontArgs = new EventArgs<bool>(true);
                    if (this.BringFoodBenefitsAlertsToFrontEvent != null)
                    {
                        this.BringFoodBenefitsAlertsToFrontEvent(this, bringFrontArgs);
                    }
                }

            }
        }

        internal void LoadEBTView(bool firstTime = false, bool packageSwitchCheck = false)
        {

            // BeforeProcess is raised before the try and AfterProcess after the finally, so
            // AfterProcess is raised only when the load finishes without throwing, while the mouse
            // is unlocked in either case.
            if (this.BeforeProcessEvent != null)
            {
                this.BeforeProcessEvent(this, new EventArgs());
            }

            try
            {
                this.LockMouse();
                this.DisplayStatus("Retrieving Food Benefits ....");

                // Prorated transfers show when proration is not allowed or the view's override
                // option is selected; full amounts show when proration is always original or the
                // view's original option is selected. Both flags are read from the view before
                // anything is reloaded.
                bool showProrateTransfers =
                    !_benefitEBTService.IsProrationAllowed
                    || this.View.selectedOverride;

                bool showFullAmount = _benefitEBTService.IsProrationAlwaysOriginal
                    || this.View.SelectedOriginal;

                ClientList<Alert> alerts = null;

                if (firstTime)
                {
                    // On the first load the card service is reset and AutoReload is cleared, so
                    // the second InitializeIssuances pass below is free to run.
                    _issueEBTService.ResetCardService();
                    AutoReload = false;
                }

                _validService.RefreshValidation();

                if (_benefitEBTService.HaveAlerts)
                {
                    // Alerts left from the previous load are cleared so they are not shown again.
                    _benefitEBTService.CurrentAlerts.Clear();
                }

                // When offline with a card already read, AutoReload is set on the service before
                // the first pass; because AutoReload reads the same service flag, this also
                // prevents the second pass below.
                if (this.HasCardBeenRead && IsOffline)
                {
                    this._benefitEBTService.AutoReload = true;
                }

                _benefitEBTService.InitializeIssuances(showProrateTransfers, showFullAmount, this._service.ShowingOverAgeAndDeceased, packageSwitchCheck);


                // When online and benefits changed, issuances are initialized a second time with
                // AutoReload set. AutoReload already being true (an offline card read, or a caller
                // such as AutoShowEUBalanceToIssuePopup) skips this. Either way, the flag is
                // cleared right after, so it does not carry into the next load.
                if (this._benefitEBTService.HasChangedBenefits && this.IsOnline && !this.AutoReload)
                {
                    this.AutoReload = true;
                    _benefitEBTService.InitializeIssuances(showProrateTransfers, showFullAmount, this._service.ShowingOverAgeAndDeceased, packageSwitchCheck);
                }
                this._benefitEBTService.AutoReload = false;

                // Alerts for over-age or deceased members are dropped unless those members are
                // being shown.
                alerts = this.ShowingOverAgeAndDeceasedAlerts(_benefitEBTService.CurrentAlerts);
                this.ShowFoodBenefitsAlerts(alerts);

                // The new and deleted issuance buffers are emptied on every load, so edits
                // recorded before a reload are not kept in them.
                _distEBTService.ClearNewAndDeletedIssuances();

                // The first load also formats the initial view before binding and formats the
                // proration buttons after setup; later loads only rebind.
                if (firstTime)
                {
                    this.View.FormatInitialView();
                }

                this.View.BindData(firstTime);
                this.View.BindEBTTreeview();
                this.View.SetupStandardView(firstTime);


                if (firstTime)
                {
                    this.View.FormatProrationButtons();
                }

                this.DisplayStatus("Ready");
            }
            finally
            {
                this.UnLockMouse();
            }

            if (this.AfterProcessEvent != null)
            {
                this.AfterProcessEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns a new list either way, so the caller's alert list is not changed; with over-age
        /// and deceased members hidden, alerts flagged PartIsOverAgedorDeceased are left out.
        /// </summary>
        public ClientList<Alert> ShowingOverAgeAndDeceasedAlerts(ClientList<Alert> currentAlerts)
        {
            ClientList<Alert> nonOverAgeOrDeceasedAlerts = new ClientList<Alert>();

            if (!this._service.ShowingOverAgeAndDeceased)
            {
                foreach (Alert curAlert in currentAlerts)
                {
                    if (!curAlert.PartIsOverAgedorDeceased)
                    {
                        nonOverAgeOrDeceasedAlerts.Add(curAlert);
                    }
                }
            }
            else
            {
                nonOverAgeOrDeceasedAlerts.AddRange(currentAlerts);
            }

            return nonOverAgeOrDeceasedAlerts;
        }


        /// <summary>
        /// AutoShowEUBalanceToIssuePopup is evaluated before canEdit, so its reload side effect can
        /// happen even when canEdit is false and no popup follows.
        /// </summary>
        internal void CheckForAutoEUBalanceToIssuePopup(bool canEdit)
        {

            //check if we are expected to show anything
            if (this.AutoShowEUBalanceToIssuePopup && canEdit)
            {

                // The flag and the manual adjustment fields are cleared first, so only a response
                // to this popup can set them.
                this.WriteIssuance = false;
                this.View.ManAdjustReason = string.Empty;
                this.View.ManAdjustReasonCode = string.Empty;

                this.CallEUBalanceToIssuePopup();

                // If the user confirmed, benefits are written and the view is reloaded with
                // AutoReload cleared, so that reload may run its second initialization pass. If
                // the user declined, item quantities go back to their original values and the
                // alert panel is refreshed.
                if (this.WriteIssuance)
                {
                    this.IssueBenefits();
                    this.AutoReload = false;
                    this.LoadEBTView();
                }
                else
                {
                    this.ResetEuBalanceToIssueItems();
                    this.UpdateFoodBenefitAlerts();
                }
            }
        }

        internal void UpdateFoodBenefitAlerts()
        {
            // Unlike LoadEBTView, this shows the benefit service's alerts unfiltered, including
            // any for over-age or deceased members.
            if (_benefitEBTService.HaveAlerts)
            {
                this.ShowFoodBenefitsAlerts(_benefitEBTService.CurrentAlerts);
            }
        }


        /// <summary>
        /// Looks up access for the named unit. With useFamClIDAndLaID set, the lookup is scoped to
        /// the current family's local agency and clinic; otherwise the plain GetAccess overload is
        /// used. Both ids are read first, so a loaded family is required even when they go unused.
        /// </summary>
        internal IUnitAccess SetSecurity(string viewName, bool useFamClIDAndLaID = false)
        {
            Guid familyClinicId = this.CurrentBenefitFamily.ClinicId;
            Guid laId = this.CurrentBenefitFamily.LocalAgencyId;
            IUnitAccess currentViewAccess = null;

            if (useFamClIDAndLaID)
            {
                currentViewAccess = this.GetAccess(viewName, laId, familyClinicId);
            }
            else
            {
                currentViewAccess = this.GetAccess(viewName);
            }
            return currentViewAccess;
        }

        /// <summary>
        /// Issuances with isNew set are collected first and removed in a second loop, so the
        /// participant's list is not changed while it is being enumerated; issuances without the
        /// flag stay.
        /// </summary>
        internal void RemovePreviouslyAddedIssuances(cParticipant part)
        {
            ClientList<cParticipantEBTIssuance> issuancesToRemove = new ClientList<cParticipantEBTIssuance>();
            foreach (cParticipantEBTIssuance issuance in part.cParticipantEBTIssuanceList)
            {
                if (issuance.isNew)
                {
                    issuancesToRemove.Add(issuance);
                }
            }

            foreach (cParticipantEBTIssuance toRemove in issuancesToRemove)
            {
                part.cParticipantEBTIssuanceList.Remove(toRemove);
            }
        }

        internal bool UnwrittenBenefits()
        {
            // Checks the issue service's HasNewBenefits (not the benefit service's), and shows
            // message 10138 with no format arguments when any exist.
            bool unwrittenBenefitsExist = this._issueEBTService.HasNewBenefits;
            if (unwrittenBenefitsExist)
            {
                this.ShowErrorMessagebox(10138, new List<string>());
            }
            return unwrittenBenefitsExist;
        }

        internal void CallParticipantPopup(cParticipant part)
        {
            // Publishes the participant for a detail popup; with no subscribers, nothing happens.
            EventArgs<cParticipant> eventArgs = new EventArgs<cParticipant>(part);
            if (this.LoadParticipantDetailPopupEvent != null)
            {
                this.LoadParticipantDetailPopupEvent(this, eventArgs);
            }
        }

        internal void CallEUBalanceToIssuePopup()
        {
            if (this.EUBalanceToIssuePopup != null)
            {
                this.EUBalanceToIssuePopup(this, new EventArgs());
            }
        }

        internal void IssueBenefits(bool forTransfer = false, bool remote = false)
        {
            // BeforeProcess is raised inside the try and AfterProcess in the finally, so, unlike
            // in LoadEBTView, AfterProcess is raised even when issuing throws.
            try
            {
                if (this.BeforeProcessEvent != null)
                {
                    this.BeforeProcessEvent(this, new EventArgs());
                }

                this.LockMouse();

                // A remote issue passes only the issue and reissue override reasons. A normal
                // issue also passes the card-mailed reason, the manual adjustment code and text
                // set by the balance popup response, and forTransfer.
                if (remote)
                {
                    this._issueEBTService.IssueRemoteBenefits(this.View.IssueOverridenReason, this.View.ReIssueOverrideReason);
                }
                else
                {
                    this._issueEBTService.IssueBenefits(this.View.IssueOverridenReason, this.View.ReIssueOverrideReason, this.View.CardMailedReason, this.View.ManAdjustReasonCode, this.View.ManAdjustReason, forTransfer);
                }
            }
            finally
            {
                this.UnLockMouse();

                if (this.AfterProcessEvent != null)
                {
                    this.AfterProcessEvent(this, new EventArgs());
                }
            }

        }

        internal void ResetEuBalanceToIssueItems()
        {
            // Every item in every issuance period goes back to its original quantity, undoing
            // edits made in the declined balance popup.
            foreach (IssuanceDates id in this.EUBalanceToIssueItems.Keys)
            {
                foreach (EUBalanceToIssueItem itmToIssue in this.EUBalanceToIssueItems[id])
                {
                    itmToIssue.RevertQuantityToOriginal();
                }
            }
        }

        internal void ShowErrorMessagebox(int err, List<String> parms)
        {
            // The message text is a format string filled from parms; an empty list suits messages
            // without placeholders.
            string msg = this._errorService.GetErrorMessage(err).PublicErrorDc;
            MessageBox.Show(string.Format(msg, parms.ToArray()), "Food Benefits Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// With parms null, the message text is shown as is, without string.Format; the method
        /// returns the Yes or No the user chose.
        /// </summary>
        internal DialogResult ShowQuestionMessagebox(int msgNr, List<String> parms)
        {
            cErrorMessage errMsg = this._errorService.GetErrorMessage(msgNr);
            string errStr = "";
            if (parms != null)
            {
                string msg = errMsg.PublicErrorDc;
                errStr = string.Format(msg, parms.ToArray());
            }
            else
            {
                errStr = errMsg.PublicErrorDc;
            }

            return MessageBox.Show(errStr, "Food Benefits", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Builds the issuance-first view: one entry per issuance month (yyyyMM as an int), newest
        /// month first, each listing participants oldest first with their packages. Participants
        /// outside the selected income family are skipped, and pending transfer periods not yet
        /// covered are added as entries with no participants.
        /// </summary>
        internal ClientList<EBTBenefitIssuance> GetBenefitsFormattedForIssuance()
        {

            ClientList<EBTBenefitIssuance> ebtIssuances = new ClientList<EBTBenefitIssuance>();

            ClientList<cParticipant> colParl = null;


            // The member list includes deceased and over-age members only while they are being
            // shown.
            if (this._service.ShowingOverAgeAndDeceased)
            {
                colParl = this.CurrentBenefitFamily.CurrentParticipantsIncludingDeceasedAndOveraged;
            }
            else
            {
                colParl = this.CurrentBenefitFamily.CurrentParticipants;
            }

            foreach (cParticipant part in colParl)
            {
                if (part.CurrentParticipantIncFamily != null && this.SelectedIncomeFamily != null)
                {
                    if (part.CurrentParticipantIncFamily.IncF_ID == this.SelectedIncomeFamily.ID)
                    {

                        foreach (cParticipantEBTIssuance issueBen in part.cParticipantEBTIssuanceList)
                        {
                            // Missing dates stay at DateTime's default value; a package without a
                            // first-use date is skipped further down.
                            DateTime firstUseDate = new DateTime();
                            DateTime lastUseDate = new DateTime();

                            if (issueBen.FirstUseDtDate.HasValue)
                            {
                                firstUseDate = issueBen.FirstUseDtDate.Value.Date;
                            }
                            if (issueBen.LastUseDtDate.HasValue)
                            {
                                lastUseDate = issueBen.LastUseDtDate.Value.Date;
                            }

                            // A package passes if it has no first-use date, if it started no more
                            // than NumberofDaysBeforeArchivingEBTData days ago, or if that setting
                            // is zero or less. Example: with the setting at 90, a package first
                            // used 100 days ago is dropped and one used 90 days ago is kept.
                            // Packages that pass only for lacking a first-use date are skipped by
                            // the next check.
                            if (!issueBen.FirstUseDt.HasValue ||
                                DateAndTime.DateDiff(DateInterval.Day, firstUseDate, DateTime.Today) <= this._benefitEBTService.NumberofDaysBeforeArchivingEBTData ||
                                this._benefitEBTService.NumberofDaysBeforeArchivingEBTData <= 0)
                            {
                                if (issueBen.FirstUseDt.HasValue)
                                {
                                    // Month key as an int; for example, a first use on 15 March
                                    // 2024 gives 202403.
                                    int currMonthOfIssuance = Convert.ToInt32(firstUseDate.ToString("yyyyMM"));
                                    if (!issueBen.LastUseDt.HasValue)
                                    {
                                        // With no last-use date on a rolling cycle, one is
                                        // computed and written back onto the issuance: the day is
                                        // capped at 28, then one month is added and one day taken
                                        // off. Example: a first use on 31 January 2024 becomes 28
                                        // January, then 28 February, then 27 February; a first use
                                        // on 10 May gives 9 June. On a non-rolling cycle, the
                                        // range ends on the first-use date.
                                        lastUseDate = firstUseDate;
                                        if (this._benefitEBTService.IsRollingCycle)
                                        {
                                            if (lastUseDate.Day > 28)
                                            {
                                                issueBen.LastUseDt = new DateTime(lastUseDate.Year, lastUseDate.Month, 28);
                                            }
                                            else
                                            {
                                                issueBen.LastUseDt = lastUseDate;
                                            }
                                            issueBen.LastUseDt = issueBen.LastUseDt.Value.AddMonths(1).AddDays(-1);
                                            lastUseDate = issueBen.LastUseDtDate.Value;
                                        }
                                    }


                                    if (!this._benefitEBTService.IsParticipantUnavailable(part, firstUseDate))
                                    {
                                        // Without a last-use date, lastUseDate holds the computed
                                        // end for a rolling cycle and the first-use date otherwise.
                                        string dateRange = firstUseDate.ToShortDateString() + " - " + lastUseDate.ToShortDateString();
                                        bool foundIt = false;
                                        // Months are matched by IssuanceMonth. Within a found
                                        // month, the package is added to the participant's
                                        // existing entry, or the participant gets a new entry
                                        // placed by birth date; the break then ends the month
                                        // search in both cases.
                                        foreach (EBTBenefitIssuance item in ebtIssuances)
                                        {
                                            if (item.IssuanceMonth == currMonthOfIssuance)
                                            {
                                                foundIt = true;

                                                bool foundPart = false;
                                                foreach (EBTParticipant ebtPart in item.Participants)
                                                {
                                                    if (part.ID == ebtPart.ID)
                                                    {
                                                        ebtPart.Packages.Add(issueBen);
                                                        foundPart = true;
                                                        break;
                                                    }
                                                }

                                                if (foundPart)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    EBTParticipant ebtPart = new EBTParticipant(part);
                                                    ebtPart.Packages.Add(issueBen);
                                                    AddParticipant(item.Participants, ebtPart);
                                                    break;
                                                }
                                            }
                                        }

                                        // First package for this month: a new month entry is built
                                        // from this package's date range, holding just this
                                        // participant, and inserted newest month first.
                                        if (!foundIt)  //if not found, add to issuance list
                                        {
                                            EBTBenefitIssuance newIssuance = new EBTBenefitIssuance(dateRange, currMonthOfIssuance, firstUseDate);

                                            EBTParticipant ebtPart = new EBTParticipant(part);
                                            ebtPart.Packages.Add(issueBen);
                                            AddParticipant(newIssuance.Participants, ebtPart);
                                            AddIssuance(ebtIssuances, newIssuance);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // A pending transfer period gets an entry of its own when no entry's FDTU date equals
            // the period's first date. The match is by exact date, not by month, so a period
            // starting on another day of a month already listed still gets a separate entry.
            foreach (IssuanceDates period in this._issueEBTService.PendingTransferDates)
            {
                var firstDate = period.FirstDate.Date;
                var lastDate = period.LastDate.Date;


                if ((from issue in ebtIssuances.Cast<EBTBenefitIssuance>()
                     where issue.FDTU.Date == firstDate
                     select issue).FirstOrDefault() == null)
                {
                    int currMonthOfIssuance = Convert.ToInt32(firstDate.ToString("yyyyMM"));
                    string dateRange = firstDate.ToShortDateString() + " - " + lastDate.ToShortDateString();
                    EBTBenefitIssuance newIssuance = new EBTBenefitIssuance(dateRange, currMonthOfIssuance, firstDate);


                    AddIssuance(ebtIssuances, newIssuance);


                }

            }

            return ebtIssuances;
        }

        /// <summary>
        /// Builds the participant-first view: one entry per participant in the selected income
        /// family, in birth-date order, each holding its issuance months newest first with the
        /// packages for each month. Filtering matches GetBenefitsFormattedForIssuance, except that
        /// no last-use date is computed for rolling cycles and pending transfer periods are not
        /// added.
        /// </summary>
        internal ClientList<EBTParticipant> GetBenefitsFormattedForParticipant()
        {

            ClientList<EBTParticipant> ebtParticipants = new ClientList<EBTParticipant>();

            ClientList<cParticipant> colParl = null;


            if (this._service.ShowingOverAgeAndDeceased)
            {
                colParl = this.CurrentBenefitFamily.CurrentParticipantsIncludingDeceasedAndOveraged;
            }
            else
            {
                colParl = this.CurrentBenefitFamily.CurrentParticipants;
            }

            foreach (cParticipant part in colParl)
            {
                if (part.CurrentParticipantIncFamily != null && this.SelectedIncomeFamily != null)
                {
                    if (part.CurrentParticipantIncFamily.IncF_ID == this.SelectedIncomeFamily.ID)
                    {

                        foreach (cParticipantEBTIssuance issueBen in part.cParticipantEBTIssuanceList)
                        {
                            DateTime firstUseDate = new DateTime();
                            DateTime lastUseDate = new DateTime();

                            if (issueBen.FirstUseDtDate.HasValue)
                            {
                                firstUseDate = issueBen.FirstUseDtDate.Value.Date;
                            }
                            if (issueBen.LastUseDtDate.HasValue)
                            {
                                lastUseDate = issueBen.LastUseDtDate.Value.Date;
                            }

                            if (!this._benefitEBTService.IsParticipantUnavailable(part, firstUseDate))
                            {
                                if (!issueBen.FirstUseDt.HasValue ||
                                    DateAndTime.DateDiff(DateInterval.Day, firstUseDate, DateTime.Today) <= this._benefitEBTService.NumberofDaysBeforeArchivingEBTData ||
                                    this._benefitEBTService.NumberofDaysBeforeArchivingEBTData <= 0)
                                {
                                    if (issueBen.FirstUseDt.HasValue)
                                    {
                                        //BR-518
                                        int currMonthOfIssuance = Convert.ToInt32(firstUseDate.ToString("yyyyMM"));
                                        string dateRange = firstUseDate.ToShortDateString() + " - " + lastUseDate.ToShortDateString();
                                        bool foundIt = false;
                                        //if found update
                                        foreach (EBTParticipant item in ebtParticipants)
                                        {
                                            // An existing participant entry gets the package added
                                            // to its matching month, or a new month entry inserted
                                            // newest first; the break ends the participant search
                                            // either way.
                                            if (part.ID == item.ID)
                                            {
                                                foundIt = true;

                                                bool foundIssuance = false;
                                                //check issuances
                                                foreach (EBTBenefitIssuance issuance in item.Issuances)
                                                {
                                                    if (issuance.IssuanceMonth == currMonthOfIssuance)
                                                    {
                                                        foundIssuance = true;
                                                        issuance.Packages.Add(issueBen);
                                                        break;
                                                    }
                                                }

                                                if (foundIssuance)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    EBTBenefitIssuance newEBT = new EBTBenefitIssuance(dateRange, currMonthOfIssuance, firstUseDate);
                                                    newEBT.Packages.Add(issueBen);
                                                    AddIssuance(item.Issuances, newEBT);
                                                    break;
                                                }

                                            }

                                        } //end found update

                                        // A participant seen for the first time gets a new entry
                                        // holding one month with this package, placed by birth
                                        // date.
                                        if (!foundIt)  //if not found, add to EBTParticipants list
                                        {
                                            EBTParticipant newEBT = new EBTParticipant(part);
                                            EBTBenefitIssuance newIssuance = new EBTBenefitIssuance(dateRange, currMonthOfIssuance, firstUseDate);
                                            newIssuance.Packages.Add(issueBen);
                                            AddIssuance(newEBT.Issuances, newIssuance);
                                            AddParticipant(ebtParticipants, newEBT);
                                        }
                                    }


                                }
                            }
                        }

                    }
                }
            }

            return ebtParticipants;

        }

        /// <summary>
        /// Inserts before the first entry with an earlier month, keeping the list newest first; an
        /// equal month goes after the existing ones. Example: with months 202403 and 202401, a new
        /// 202402 is not greater than 202403, so the index becomes 1; it is greater than 202401, so
        /// it is inserted at 1, giving 202403, 202402, 202401.
        /// </summary>
        private void AddIssuance(ClientList<EBTBenefitIssuance> issuances, EBTBenefitIssuance newIssuance)
        {
            if (issuances.Count == 0)
            {
                issuances.Add(newIssuance);
            }
            else
            {
                int index = 0;
                foreach (EBTBenefitIssuance issuance in issuances)
                {
                    if (newIssuance.IssuanceMonth > issuance.IssuanceMonth)
                        break;

                    index++;
                }

                issuances.Insert(index, newIssuance);
            }
        }

        /// <summary>
        /// Orders members oldest first by birth date; a member with no birth date goes to the end.
        /// </summary>
        private void AddParticipant(ClientList<EBTParticipant> participants, EBTParticipant newParticipant)
        {
            if (participants.Count == 0)
            {
                participants.Add(newParticipant);
            }
            else
            {
                // The index counts the members the new one goes after. Example: with existing
                // birth years 1990, 2000 and one member without a date, a new 1995 member passes
                // 1990 (index 1), stops at 2000 and is inserted at 1. A new member without a birth
                // date counts every entry and lands at the end, and equal birth dates go after the
                // existing ones.
                int index = 0;
                foreach (EBTParticipant participant in participants)
                {
                    if (newParticipant.BirthDt.HasValue)
                    {
                        // A member with a birth date goes before the first one without.
                        if (!participant.BirthDt.HasValue || newParticipant.BirthDt.Value < participant.BirthDt.Value)
                            break;

                        index++;
                    }
                    else
                        index++;
                }

                participants.Insert(index, newParticipant);
            }
        }

        /// <summary>
        /// Looks at the active card, or at the hot card when there is no active one; with neither,
        /// the result is false.
        /// </summary>
        internal bool PendingRemoteIssuances()
        {
            bool hasRemotes = false;
            cEBTCard curCard = null;
            curCard = this.EUCurrentActiveCard;
            if (curCard == null)
            {
                curCard = this.EUCurrentHotCard;
            }

            if (curCard != null)
            {
                // True when a remote issuance on that card with status "NOTS" or "AVAL" has a food
                // item whose first-use date is on or after CurrentIssueDate. Example: with an
                // issue date of 1 March, a "NOTS" item starting 1 March counts, while one starting
                // 28 February does not.
                DateTime firstDate = this.CurrentIssueDate;
                //check for not seen and available cards current month          
                hasRemotes = ((from curRemote in curCard.cEBTRemoteIssuanceList.Cast<cEBTRemoteIssuance>()
                               where curRemote.StatusCd == "NOTS" || curRemote.StatusCd == "AVAL"
                               from curFood in curRemote.cEBTRemoteIssuedFoodList.Cast<cEBTRemoteIssuedFood>()
                               select new { rIssue = curRemote, rFood = curFood }).Where(e => e.rFood.FirstUseDtDate >= firstDate.Date).Select(e => e.rFood).FirstOrDefault() != null);
            }

            return hasRemotes;
        }

        internal void ShowPendingRemoteIssuanceMessage()
        {
            // Message 10128 goes out through the system message area rather than a message box,
            // and is sent unformatted.
            ClientList<cErrorMessage> errorList = new ClientList<cErrorMessage>();
            cErrorMessage errMsg = this._errorService.GetErrorMessage(10128);
            errorList.Add(errMsg);
            this.SendSystemMessages(errorList);
        }

        private void CaptureBenefitAcknowledgementSignature()
        {
            this.DisplayStatus("Signature Pad is working ....");
            SignatureResponse response = new SignatureResponse();
            string langCD = "";
            // An empty or missing output language falls back to "ENGL".
            if (string.IsNullOrEmpty(this.CurrentBenefitFamily.OutputLanguageCd))
            {
                langCD = "ENGL";
            }
            else
            {
                langCD = this.CurrentBenefitFamily.OutputLanguageCd;
            }
            // The mouse lock is lifted just for the signature pad call and put back afterwards;
            // the remaining steps run with the lock as the caller left it.
            this.TempUnLockMouse();
            // The signature type is passed as the literal "FI  ", trailing spaces included.
            response = GetSignatureFromPad(GetSignatureRequest("FI  ", langCD));
            this.TempReLockMouse();
            // Only a response with no error text is saved; a null response or any error message
            // leaves no signature record and keeps the new issuances.
            if (response != null && string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                this.SaveSignature(response);
            }
            this.DisplayStatus("Ready");
        }

        private SignatureResponse GetSignatureFromPad(SignatureRequest request)
        {
            // The response created here is replaced by the service result, so whatever the service
            // returns, null included, is what the caller gets.
            SignatureResponse response = new SignatureResponse();
            response = this._signatureService.GetSignature(request);
            return response;
        }

        /// <summary>
        /// Builds one signature record for the current family and appends it to the family's
        /// signature list, stamped with the current staff id and a new Guid.
        /// </summary>
        private void SaveSignature(SignatureResponse response)
        {
            cSignatureImage cSig = new cSignatureImage();
            if (response.ImageCapture != null)
            {
                cSig.CapturedImage = response.ImageCapture;
            }
            cSig.BFam_ID = this.CurrentBenefitFamily.ID;
            cSig.CaptureDt = DateTimeOffset.Now;
            cSig.ID = Guid.NewGuid();
            cSig.InsertDt = DateTime.UtcNow;
            cSig.InsertStfpId = CurrentStfpID;
            // A mailed card overrides the pad's reason code with "MAIL"; otherwise the reason from
            // the pad is kept.
            if (this.View.CardMailed)
            {
                cSig.NoSignatureReasonCd = "MAIL";
            }
            else
            {
                cSig.NoSignatureReasonCd = response.ReasonCode;
            }
            cSig.SPP_ID = response.SPP_ID;
            cSig.UserText = response.SignaturePadText;
            cSig.ProofofIdentityCd = response.ProofOfId;
            cSig.FMem_ID = response.FMemId;
            // With no family member id (an empty Guid), no signee type is set; otherwise the
            // family maps the member id to a type using the head-of-household label.
            if (response.FMemId.Equals(null) || response.FMemId.Equals(Guid.Empty))
            {
                cSig.PersonType = null;

            }
            else
            {
                cSig.PersonType = this.CurrentBenefitFamily.GetSigneeType(response.FMemId, HeadOfHouseHoldLabel);
            }

            this._service.BenefitFamily.cSignatureImageList.Add(cSig);

            // New issuances are discarded once the signature record has been added.
            if (this.CurrentBenefitFamily != null)
            {
                this._benefitEBTService.RemoveAllNewIssuances();
            }



        }

        /// <summary>
        /// The label comes from the benefit service and is used both for the signee type and as a
        /// person type offered on the pad.
        /// </summary>
        public string HeadOfHouseHoldLabel
        {
            get
            {
                return this._benefitEBTService.HeadofHouseholdLabelToUse;
            }
        }
        /// <summary>
        /// The person types offered on the pad are, in order, an empty entry, the head-of-household
        /// label, and "Proxy" when the family has a proxy; the variable text comes from the issue
        /// service's issuance description.
        /// </summary>
        private SignatureRequest GetSignatureRequest(string signatureType, string langcd)
        {
            SignatureRequest request = new SignatureRequest();

            request.IsEmbeddedControl = false;

            request.SignaturePadText = string.Empty;
            string headOfHousehold = this.HeadOfHouseHoldLabel;

            if (request.PersonType == null)
            {
                request.PersonType = new ClientList<string>();
            }
            else
            {
                request.PersonType.Clear();
            }

            request.PersonType.Add(string.Empty);
            request.PersonType.Add(headOfHousehold);

            if (this.IsProxyDefined)
            {
                request.PersonType.Add("Proxy");
            }

            request.Variable = this._issueEBTService.IssuanceDescriptionForSignature;

            request.Signees = this.CurrentBenefitFamily.GetSignees();
            request.LanguageCd = langcd;
            request.SignatureType = signatureType;

            return request;

        }

        /// <summary>
        /// Requires a loaded family; true when the family has a proxy, which adds "Proxy" to the
        /// signature request.
        /// </summary>
        public bool IsProxyDefined
        {
            get
            {
                return this.CurrentBenefitFamily.Proxy != null;
            }
        }

        /// <summary>
        /// Online and offline are separate issue service flags, so callers such as
        /// AutoShowEUBalanceToIssuePopup test each one rather than negating the other.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return this._issueEBTService.IsOnline;
            }
        }

        public bool IsOffline
        {
            get
            {
                return this._issueEBTService.IsOffline;
            }
        }

        /// <summary>
        /// Reads and writes the benefit service's flag, the same one LoadEBTView sets and clears
        /// directly. A value set here therefore decides whether the next LoadEBTView runs its
        /// second initialization pass, and each completed load resets it.
        /// </summary>
        public bool AutoReload
        {
            get { return this._benefitEBTService.AutoReload; }
            set { this._benefitEBTService.AutoReload = value; }
        }
    }
}
