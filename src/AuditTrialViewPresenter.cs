/*
 * Serves a view that shows and acts on the EBT food benefit history of the session's benefit
 * family. It looks up code descriptions, system parameters and food rule catalogs, and caches some
 * catalogs until the view closes. It tracks the selected economic unit (income family) and its
 * cards. It also cancels or loads a pending remote issuance: it publishes a card number, reads
 * back the card reader's answer through two subscribed events, and then saves the benefit family.
 * OnViewReady must run first, because it resolves the error service and settles the selected unit
 * that the card and issuance methods read. PendingRemoteIssuances must find an issuance before
 * CancelRemoteBenefits can use it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Printing;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.VisualBasic;

using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;

using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.ErrorMessageController.Interface.Services;

using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.Infrastructure.Interface.WICExtensions;

using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.HotCardReasonsController.Interface.BusinessEntities;
using TALMEBEX.HotCardReasonsController.Interface.Services;
using TALMEBEX.LoginController.Interface.Services;

using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.Services;

using TALMEBEX.UserController.Interface.BusinessEntities;
using TALMEBEX.UserController.Interface.Services;
using TALMEBEX.SystemParameterController.Interface.BusinessEntities;
using TALMEBEX.SystemParameterController.Interface.Services;
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.FoodRuleController.Interface.Services;
using TALMEBEX.SignatureCaptureController.Interface.Services;
using TALMEBEX.LAClinicCountiesController.Interface.Services;
using TALMEBEX.ClinicServicesDataModule.Interface;
using TALMEBEX.SystemAdminCSProxyService;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.CacheConfigController.Interface.Services;

using EventArgs = TALMEBEX.Infrastructure.Interface.EventArgs<string>;


namespace TALMEBEX.FoodBenefitsEBT
{
    /// <summary>
    /// Presenter class for the FB
    /// </summary>
    public class AuditTrialViewPresenter : ClinicServicePresenter<IAuditTrialView>
    {
        #region Declarations

        /// <summary>
        /// This event is raised to publish a status message to the presenters
        /// </summary>
        [EventPublication("StatusUpdate", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> ShowStatusMessage;

        /// <summary>
        /// This event is raised before a process starts
        /// </summary>
        [EventPublication("BeforeProcess", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> BeforeProcess;

        /// <summary>
        /// This event is raised after a process has finished
        /// </summary>
        [EventPublication("AfterProcess", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> AfterProcess;
        /// <summary>
        /// This event is raised to pass the card number to the EDIS service.
        /// </summary>
        [EventPublication("GetCardStatus", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> OnGetCardStatus;

        /// <summary>
        /// This event is raised to pass the card contents XML string to the EDIS service.
        /// </summary>
        [EventPublication("CardContentsXMLPopUp", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> OnLoadCardContentXML;
        #endregion
        #region external service references
        /// <summary>
        /// Reference to the Food Benefits Service IF
        /// </summary>
        IClinicServicesDataModuleService _service;

        /// <summary>
        /// Reference to the Code Server Service IF
        /// </summary>
        ICodeService _codeService;

        /// <summary>
        /// Reference to the User Service IF
        /// </summary>
        IUserService _userService;

        /// <summary>
        /// Reference to the SystemParameter Service IF
        /// </summary>
        ISystemParameterService _systemParmService;

        /// <summary>
        /// Reference to the FoodRule Service IF
        /// </summary>
        IFoodRuleService _foodRulesService;

        /// <summary>
        /// Cache of all the food containers from FoodRules
        /// </summary>
        ClientList<cProdContainerReadOnly> _allContainers;

        /// <summary>
        /// Code server list of food container types
        /// </summary>
        ClientList<cCode> _containerSizeDescriptions;

        /// <summary>
        /// Filled lazily by HotCardReasons on first access and cleared in OnCloseView, so the first
        /// access after a close fetches the reasons from the service again.
        /// </summary>
        ClientList<cHotCardReasonReadOnly> _hotCardReasons;

        /// <summary>
        /// Resolved from the work item in OnViewReady rather than injected, so
        /// CancelRemoteBenefits, which reads it, needs the view to have been made ready first.
        /// </summary>
        IErrorMessageService _errorService;

        /// <summary>
        /// Reference to the Code SignatureCapture IF
        /// </summary>
        ISignatureCaptureService _signatureService;

        /// <summary>
        /// Reference to the Code System Admin ProxyService IF
        /// </summary>
        ISystemAdminClinicService _systemAdminClinicService;


        /// <summary>
        /// Injected through HotCardReasonService; it is the only source for the HotCardReasons
        /// cache.
        /// </summary>
        IHotCardReasonService _hotCardReasonService;


        /// <summary>
        /// Supplies the staff person ID, user ID and application settings behind CurrentStfpID,
        /// loginUserName, CurrentClinicID and CurrentLAID, which are read again on every access.
        /// </summary>
        ILoginService _loginService;

        /// <summary>
        /// Used by LocalAgencyClinic to get the combined agency and clinic text that it reformats.
        /// </summary>
        ILocalAgencyService _localAgencyService;

        private WorkItem _workitem;
        /// <summary>
        /// Reference to the MyWorkItem object
        /// </summary>
        [ServiceDependency]
        public WorkItem MyWorkItem
        {
            set { _workitem = value; }
        }
        /// <summary>
        /// Reference to the Entity Translator Service IF
        /// </summary>
        IEntityTranslatorService _translator;
        #endregion

        #region Methods to retrieve data from services

        private StringBuilder _strFIErrorMsg;

        private cParticipant _currentParticipant;

        private Guid _selectedEconomicUnit;

        private cIncomeFamily _selectedIncomeFamily;

        private int _derivedFamilyDayToUse;

        private cSignatureCaptureDataSetEntity _signatureCaptureDatasetEntity;

        private Guid _sppID;
        private string _userText;

        /// <summary>
        /// Written only by GetCardReaderTransactionSuccess and read by CancelRemoteBenefits right
        /// after it raises OnGetCardStatus; nothing here resets it, so it holds whatever value was
        /// last received.
        /// </summary>
        private bool _edisSuccess;
        /// <summary>
        /// Written only by OnCardStatusNumber; CancelRemoteBenefits compares it with 17 to choose
        /// between its two dialogs.
        /// </summary>
        private int _cardStatus;

        private ClientList<cDetailProductReadOnly> _allDetailProduct;

        private ClientList<cFoodCategoryReadOnly> _allFoodCategories;

        private ClientList<cProductReadOnly> _allProducts;

        /// <summary>
        /// Set by PendingRemoteIssuances to the pending issuance it found, or to null when none was
        /// found; CancelRemoteBenefits changes this object in place before saving.
        /// </summary>
        private cEBTRemoteIssuance _currentRemoteIssuance;

        private IFoodBenefitsEBTService _benefitEBTService;

        /// <summary>
        /// Injected through IssueEBTService, which resets it on assignment; GetLatestIssuance
        /// delegates to it.
        /// </summary>
        private IFoodIssuanceEBTService _issueEBTService;

        /// <summary>
        /// Reference to the User Service IF
        /// </summary>
        [ServiceDependency]
        public IUserService UserService
        {
            set { _userService = value; }
        }

        /// <summary>
        /// Reference to the Login Service IF
        /// </summary>
        [ServiceDependency]
        public ILoginService LoginService
        {
            set { _loginService = value; }
        }


        /// <summary>
        /// Reference to the Code Service IF
        /// </summary>
        [ServiceDependency]
        public ICodeService CodeService
        {
            set { _codeService = value; }
        }

        /// <summary>
        /// Reference to the SystemParameters Service IF
        /// </summary>
        [ServiceDependency]
        public ISystemParameterService SystemParmService
        {
            set { _systemParmService = value; }
        }

        /// <summary>
        /// Reference to the FoodRules Service IF
        /// </summary>
        [ServiceDependency]
        public IFoodRuleService FoodRuleService
        {
            set { _foodRulesService = value; }
        }

        /// <summary>
        /// Reference to the SignatureCapture Service IF
        /// </summary>
        [ServiceDependency]
        public ISignatureCaptureService CaptureService
        {
            set { _signatureService = value; }
        }

        /// <summary>
        /// Reference to the Code SystemAdminClinic IF
        /// </summary>
        [ServiceDependency]
        public ISystemAdminClinicService SACSService
        {
            set { _systemAdminClinicService = value; }
        }



        /// <summary>
        /// A setter-only injection point; the value is read only when the HotCardReasons cache is
        /// first filled.
        /// </summary>
        [ServiceDependency]
        public IHotCardReasonService HotCardReasonService
        {
            set { _hotCardReasonService = value; }
        }

        /// <summary>
        /// A setter-only injection point; only LocalAgencyClinic uses this service.
        /// </summary>
        [ServiceDependency]
        public ILocalAgencyService LocalAgencyService
        {
            set { _localAgencyService = value; }
        }

        #endregion

        #region  Properties

        /// <summary>
        /// Both services arrive through the constructor. The other services come through the
        /// setter-only properties marked ServiceDependency, which the object builder fills after
        /// construction, so none of them can be used inside the constructor.
        /// </summary>
        public AuditTrialViewPresenter([ServiceDependency]IClinicServicesDataModuleService service, [ServiceDependency]IEntityTranslatorService translator)
        {
            _service = service;
            _translator = translator;
        }

        /// <summary>
        /// This gets the ID of the currently logged in staff person
        /// </summary>
        public Guid CurrentStfpID
        {
            get
            {
                return _loginService.GetStfpID();
            }
        }

        /// <summary>
        /// This gets the ID of the currently set State Agency clinic.
        /// </summary>
        public Guid CurrentClinicID
        {
            get
            {
                // Nothing is cached here: each read asks the login service for fresh user
                // application settings, so a change of clinic shows up at once.
                Guid clinicID = _loginService.GetUserApplicationSetting().ClinicID;
                return clinicID;
            }
        }

        /// <summary>
        /// This gets the ID of the currently set State Agency clinic.
        /// </summary>
        public Guid CurrentLAID
        {
            get
            {
                return _loginService.GetUserApplicationSetting().LAID;
            }
        }


        /// <summary>
        /// This gest the loginUserName
        /// </summary>
        public string loginUserName
        {
            get
            {
                return _loginService.GetUserID();
            }
        }

        /// <summary>
        /// Accessor for the benefit family for the current session.
        /// </summary>
        public cBenefitFamily CurrentBenefitFamily
        {
            get
            {
                return _service.BenefitFamily;
            }
        }

        /// <summary>
        /// Looks up the description under code type 86, the same code type that MailReasonCodes
        /// lists.
        /// </summary>
        public string MailReasonDescription(string ReasonCd)
        {
            return _codeService.GetCodeDescription(86, ReasonCd);
        }

        /// <summary>
        /// Works like MailReasonDescription but uses code type 112, which
        /// ProrationOverrideReasonCodes lists.
        /// </summary>
        public string ProrationCodeDescription(string ReasonCd)
        {
            return _codeService.GetCodeDescription(112, ReasonCd);

        }

        /// <summary>
        /// Resolves a staff person's user ID. Guid.Empty stands for the logged-in staff person, so
        /// a caller holding an unset ID gets the current user's name instead.
        /// </summary>
        public string GetUserName(Guid stfpersonID)
        {
            string userName = string.Empty;
            if (stfpersonID != Guid.Empty)
            {
                userName = _userService.GetUserNameByStaffPersonID(stfpersonID).UserID;
            }
            else
            {
                Guid stfpid = CurrentStfpID;
                userName = _userService.GetUserNameByStaffPersonID(CurrentStfpID).UserID;
            }
            return userName;
        }

        public cIncomeDeterm CurrentIncomeDetermination
        {
            get
            {
                return _service.CurrentIncomeDetermination;
            }
        }

        public ClientList<cHotCardReasonReadOnly> HotCardReasons
        {
            get
            {
                // Fetched once and kept until OnCloseView clears the field.
                if (_hotCardReasons == null)
                {
                    _hotCardReasons = _hotCardReasonService.GetHotCardReasons(false, false);
                }
                return _hotCardReasons;
            }
        }

        internal cParticipant CurrentParticipant
        {
            get { return _currentParticipant; }
            set { _currentParticipant = value; }
        }

        /// <summary>
        /// Reads straight from the benefit family that the data module service holds, so it follows
        /// whatever that service currently has. OnViewReady and Save index element 0, so they need
        /// at least one economic unit.
        /// </summary>
        internal ClientList<cIncomeFamily> EconomicUnits
        {
            get
            {

                return CurrentBenefitFamily.cIncomeFamilyList;

            }
        }

        internal Guid SelectedEconomicUnit
        {
            get { return _selectedEconomicUnit; }
            set { _selectedEconomicUnit = value; }
        }

        internal cIncomeFamily SelectedIncomeFamily
        {
            get { return _selectedIncomeFamily; }
            // Unlike a direct write to _selectedIncomeFamily, this setter also puts the family
            // into the service's CurrentIncomeFamily, which keeps the presenter and the service
            // pointing at the same unit.
            set
            {
                _selectedIncomeFamily = value;
                _service.CurrentIncomeFamily = value;
            }
        }

        internal cEBTCard EUCurrentEBTCard
        {
            get
            {
                // This and the two card accessors below return null when no income family is
                // selected, instead of throwing.
                cEBTCard EBTCard = null;
                if (_selectedIncomeFamily != null)
                    EBTCard = _selectedIncomeFamily.CurrentEBTCard;
                return EBTCard;
            }
        }

        internal cEBTCard EUCurrentActiveCard
        {
            get
            {
                cEBTCard EBTCard = null;
                if (_selectedIncomeFamily != null)
                    EBTCard = _selectedIncomeFamily.CurrentActiveCard;
                return EBTCard;
            }
        }

        internal cEBTCard EUCurrentHotCard
        {
            get
            {
                cEBTCard EBTCard = null;
                if (_selectedIncomeFamily != null)
                    EBTCard = _selectedIncomeFamily.CurrentHotCard;
                return EBTCard;
            }
        }
        public cStaffPerson staffPerson(Guid stfpersonID)
        {
            return _userService.GetUserNameByStaffPersonID(stfpersonID);
        }


        /// <summary>
        /// Maps a unit-of-measure code to its long description from code type 46, the same list
        /// that GetProductDescription caches for container sizes. Example: ' OZ ' is trimmed to
        /// 'OZ' before it is matched on AssignedCd. A null or empty code returns an empty string.
        /// When the lookup leaves fuom null, the code is returned as passed in, without trimming.
        /// </summary>
        public string UOM(string myCode)
        {
            string desc = string.Empty;
            if (!string.IsNullOrEmpty(myCode))
            {
                // The code list is fetched from the code service on every call; unlike
                // GetProductDescription, this method keeps no cache.
                ClientList<cCode> codes = _codeService.GetCodeList(46, false).cCodeList;

                //find specific food category
                cCode fuom = new cCode();
                Hashtable ht = new Hashtable();
                ht.Add("AssignedCd", myCode.Trim());
                codes.FindFirstInTheList(ht, ref fuom);

                if (fuom != null)
                    desc = fuom.LongDc;
                else
                    desc = myCode;
            }
            return desc;
        }
        #endregion
        /// <summary>
        /// Determines if the current state agency requires proxies for this session
        /// </summary>
        /// <returns>proxyValue</returns>
        public bool IsProxyDefined
        {
            get
            {
                // Returns true exactly when the session's benefit family carries a Proxy object;
                // no system parameter is consulted.
                if (_service.BenefitFamily.Proxy != null)
                    return true;
                else
                    return false;
            }
        }


        #region Mail Codes of Pre Cert

        internal ClientList<cCode> MailReasonCodes
        {
            get
            {
                // Fetched again from the code service on every access; the Active variant below
                // filters this fresh result.
                return _codeService.GetCodeList(86, true).cCodeList;
            }
        }

        internal ClientList<cCode> ActiveMailReasonCodes
        {
            get
            {
                // Builds a new list on each access that holds only the codes whose Status is 'A',
                // so changes to it do not affect the list the code service returned.
                ClientList<cCode> mcode = new ClientList<cCode>();
                Hashtable ht = new Hashtable();
                ht.Add("Status", "A");
                MailReasonCodes.FindIntheList(ht, mcode);
                return mcode;
            }
        }

        internal ClientList<cCode> ProrationOverrideReasonCodes
        {
            get
            {
                return _codeService.GetCodeList(112, true).cCodeList;

            }
        }

        internal ClientList<cCode> ActiveProrationOverrideReasonCodes
        {
            get
            {
                // Filters the code type 112 list to codes whose Status is 'A', in the same way
                // ActiveMailReasonCodes does, into a new list each time.
                ClientList<cCode> cp = new ClientList<cCode>();
                Hashtable ht = new Hashtable();
                ht.Add("Status", "A");
                ProrationOverrideReasonCodes.FindIntheList(ht, cp);
                return cp;

            }
        }
        #endregion

        #region  Food Benefits

        // 
        // Setup Tab
        // 
        internal string FoodIssuanceCycle
        {
            // Read from the system parameters on every access; IssueStartDay compares the trimmed,
            // lower-cased value with 'rolling'.
            get { return _systemParmService.GetSystemParameter("FI.FoodIssuanceCycle").CharacterValue; }
        }

        internal int MaxPrecertMonthstoReceive
        {
            // Reads the parameter's IntegerValue through .Value, so the parameter must carry an
            // integer value or this access fails.
            get { return _systemParmService.GetSystemParameter("FI.MaxPrecertMonthsReceive").IntegerValue.Value; }
        }


        internal string FIProrateAllowed
        {
            get { return _systemParmService.GetSystemParameter("FI.ProrateAllowed").CharacterValue; }

        }


        internal string FIProrateOverride
        {
            get { return _systemParmService.GetSystemParameter("FI.ProrateOverride").CharacterValue; }
        }


        internal string CertificationEndMessage
        {
            get
            {
                // The value is cached in _certDateEndMessage only once it is non-empty, so an
                // empty parameter value is queried again on every read.
                if (string.IsNullOrEmpty(_certDateEndMessage))
                {
                    cSystemParameter sys = _systemParmService.GetSystemParameter("EBT.CertificationEndMessage");
                    _certDateEndMessage = sys.CharacterValue;
                }

                return _certDateEndMessage;
            }
        }


        /// <summary>
        /// This system parameter is used to determine whether or not the food grid product 
        /// "Direct Ship" dropdown column and text area are displayed
        /// </summary>
        public bool DirectShipState
        {
            get
            {
                bool status = false;
                // Only a non-null parameter whose text matches 'yes' through IsEqual turns the
                // flag on; a missing parameter or null text leaves it false.
                cSystemParameter sys = _systemParmService.GetSystemParameter("System.DirectShipFoodItems");
                if (sys != null && sys.CharacterValue != null)
                {
                    if (sys.CharacterValue.IsEqual("yes"))
                    {
                        status = true;
                    }
                }
                return status;
            }
        }

        /// <summary>
        /// This system parameter gives the label to use for the head of household
        /// </summary>
        public string HeadOfHouseHoldLabel
        {
            get
            {
                return _systemParmService.GetSystemParameter("ClinicServices.HeadofHouseholdLabelToUse").CharacterValue;
            }
        }



        /// <summary>
        /// Getter Method: Number of days before archiving EBTData
        /// </summary>
        internal int NumberofDaysBeforeArchivingEBT
        {
            get
            {
                // Like MaxPrecertMonthstoReceive, this needs the parameter to carry an integer
                // value.
                return _systemParmService.GetSystemParameter("ClinicServices.NumberofDaysBeforeArchivingEBTData").IntegerValue.Value;
            }
        }


        public ClientList<cFIFoodItem> AllFoodItems
        {
            get { return _service.FIFoodItems; }
        }


        public ClientList<cDetailProductReadOnly> AllDetailProduct
        {
            get
            {
                // The detail product, food category and product catalogs are each fetched once
                // from the food rule service and then reused. OnCloseView clears only the detail
                // product cache.
                if (_allDetailProduct == null)
                {
                    _allDetailProduct = _foodRulesService.GetAllDetailProducts(false, true);
                }
                return _allDetailProduct;
            }
        }

        internal ClientList<cFoodCategoryReadOnly> FoodCategories
        {
            get
            {
                if (_allFoodCategories == null)
                    _allFoodCategories = _foodRulesService.GetFoodCategories(false, true);

                return _allFoodCategories;

            }
        }

        internal ClientList<cProductReadOnly> AllProducts
        {
            get
            {
                if (_allProducts == null)
                {
                    _allProducts = _foodRulesService.GetProducts(false, true);

                }

                return _allProducts;
            }
        }

        /// <summary>
        /// Unlike the catalogs above, containers are not cached: every access calls the food rule
        /// service again.
        /// </summary>
        internal ClientList<cProdContainerReadOnly> ProductContainers
        {
            get
            {
                return _foodRulesService.GetContainers(false, false);

            }
        }

        #endregion

        public cUserApplicationSettings userAppSettings
        {
            get
            {
                // Resolves the login service from the work item on each access, instead of using
                // the injected _loginService.
                return base.WorkItem.Services.Get<ILoginService>(true).GetUserApplicationSetting();
            }
        }

        //Get the delivery mode local or smart card
        public string EBTDeliveryMode
        {
            get
            {
                string StateAbbrevation = _systemParmService.GetSystemParameter("System.StateAbbrev").CharacterValue.Trim();
                string DefaultDelMethod = "Smart Card";
                // The result is 'Smart Card' unless EBT.EBTDeliveryMethod holds non-blank text.
                // PendingRemoteIssuances treats the exact value 'Online' as meaning there are no
                // remote issuances.
                cSystemParameter deliveryMode = _systemParmService.GetSystemParameter("EBT.EBTDeliveryMethod");
                if (deliveryMode != null && !string.IsNullOrWhiteSpace(deliveryMode.CharacterValue))
                {
                    DefaultDelMethod = deliveryMode.CharacterValue;
                }
                return DefaultDelMethod;

            }
        }

        public int IssueStartDay
        {
            get
            {
                // Defaults to day 1. Example: with FI.FoodIssuanceCycle set to ' Rolling' and a
                // family floating day of 15, the result is 15. With a floating day of 0, or with
                // any cycle other than rolling, it stays 1.
                int issueDate = 1;
                if (FoodIssuanceCycle.Trim().ToLower() == "rolling")
                {
                    int eucycle = _service.BenefitFamily.FamilyFloatingDayToUse;
                    if (eucycle > 0)
                        issueDate = eucycle;
                }
                return issueDate;
            }
        }

        #region Member Variable

        private ParticipantFoodBeneDistribution _distributionTracker = new ParticipantFoodBeneDistribution();

        private ClientList<Alert> _alerts = new ClientList<Alert>();

        private Hashtable _reissueDates = new Hashtable();

        /// <summary>
        /// Starts empty so that the first read of CertificationEndMessage queries the parameter.
        /// </summary>
        private string _certDateEndMessage = string.Empty;


        #endregion

        public override void OnViewReady()
        {
            base.OnViewReady();
            // Must be resolved before CancelRemoteBenefits runs, because that method shows its
            // dialogs through this service.
            _errorService = base.WorkItem.Services.Get<IErrorMessageService>(true);

            //Set up the alerts to be displayed in the FI scroller
            base.AddFoodBenefitsAlerts();

            //Clear the food benefits alerts
            base.ClearFoodBenefitsAlerts();

            //
            //check if an economic unit was passed in from another FI child view
            //
            if (base.WorkItem.RootWorkItem.Items.Contains("EUID"))
            {
                // The family number handed over under 'EUID' in the root work item's items is read
                // as a long and removed at once, so only this one call uses it.
                long FamNr = (long)(WorkItem.RootWorkItem.Items["EUID"]);
                WorkItem.RootWorkItem.Items.Remove(WorkItem.RootWorkItem.Items["EUID"]);

                //retrieve the passed in EU
                cIncomeFamily selectedIncomeFamily = _service.BenefitFamily.GetIncomeFamily(FamNr);
                
                //this is the case of an Non active EU but contact service need to be accessed
                if (selectedIncomeFamily != null)
                {
                    // These direct field writes leave the service's CurrentIncomeFamily unchanged,
                    // whereas the fallback below goes through the SelectedIncomeFamily setter and
                    // updates it.
                    _selectedIncomeFamily = selectedIncomeFamily;
                    _selectedEconomicUnit = selectedIncomeFamily.ID;
                }
                else
                {
                    // An unknown family number falls back to the first economic unit.
                    SelectedIncomeFamily = EconomicUnits[0];
                    _selectedEconomicUnit = EconomicUnits[0].ID;
                }

                // The family header is refreshed only on this hand-over path.
                base.UpdateFamilyHeader();
            }
            else if (_service.CurrentIncomeFamily == null || 
                _service.CurrentIncomeFamily.cEBTCardList.Count ==0)
            {
                // When the service has no current family, or has one without any EBT card, the
                // first economic unit is chosen and put into the service.
                SelectedIncomeFamily = EconomicUnits[0];
                _selectedEconomicUnit = EconomicUnits[0].ID;
            }
            else
            {
                // Otherwise the service's current family, which has at least one card, stays
                // selected.
                _selectedIncomeFamily = _service.CurrentIncomeFamily;
                _selectedEconomicUnit = _service.CurrentIncomeFamily.ID;
            }
            // Binding comes last, after every branch has settled the selection.
            base.View.BindData();
        }

        protected override void OnRefreshFamily()
        {
            base.View.BindData();
        }

        protected override bool Save()
        {
            Guid saveECUnit = _selectedIncomeFamily.ID;
            base.SaveBenefitFamily();

            if (this.EconomicUnits != null && this.EconomicUnits.Count > 0)
            {
                // After saving, the selection is reset to the first economic unit whatever was
                // selected before. The loop finds that unit in the benefit family list and assigns
                // it through the setter so the service follows. The method returns true on every
                // path that does not throw.
                this._selectedEconomicUnit = this.EconomicUnits[0].ID;
                foreach (cIncomeFamily item in this.CurrentBenefitFamily.cIncomeFamilyList)
                {
                    if (item.ID == this._selectedEconomicUnit)
                    {
                        this.SelectedIncomeFamily = item;
                        break;
                    }
                }
            }
            this.View.BindData();
            return true;
        }

        public override void OnCloseView()
        {
            // Drops the lazily filled caches and the alerts so that a reopened view fetches them
            // again; the food category and product catalogs are kept.
            _allContainers = null;
            _containerSizeDescriptions = null;
            _hotCardReasons = null;
            _alerts = null;
            _allDetailProduct = null;
            base.OnCloseView();
        }

        #region Public Methods for EDIS service subscriptions
        /// <summary>
        /// Receives whether the card reader transaction succeeded.
        /// </summary>
        /// <param name="e">result sent by EDIS service</param>
        [EventSubscription("CardReaderTransactionSuccess", Thread = ThreadOption.UserInterface)]
        public void GetCardReaderTransactionSuccess(object sender, EventArgs<bool> e)
        {
            // Runs on the user interface thread, as its subscription attribute asks, and stores
            // the result for CancelRemoteBenefits.
            _edisSuccess = e.Data;
        }


        /// <summary>
        /// Receives the status number of the card.
        /// </summary>
        /// <param name="e">card status sent by EDIS service</param>
        [EventSubscription("CardStatusNumber", Thread = ThreadOption.UserInterface)]
        public void OnCardStatusNumber(object sender, EventArgs<int> e)
        {
            _cardStatus = e.Data;
        }

        #endregion
        #region Service Dependency

        [ServiceDependency]
        public IFoodIssuanceEBTService IssueEBTService
        {
            set
            {
                _issueEBTService = value;
                // Reset is called on each injected instance before the presenter uses it.
                _issueEBTService.Reset();
            }
        }
        #endregion

        #region Helper Methods

        #region Cancel Benefits

        /// <summary>
        /// Cancels or loads the pending remote issuance that PendingRemoteIssuances stored in
        /// _currentRemoteIssuance, so that method must have found one first; a selected economic
        /// unit and an active or hot card are also required, or this throws. AfterProcess is raised
        /// in the finally block, so it follows BeforeProcess even when anything inside the try
        /// throws.
        /// </summary>
        internal void CancelRemoteBenefits()
        {
            //Before starting the transaction needs to be locked to the
            //current participant being modified
            if (BeforeProcess != null) BeforeProcess(this, new System.EventArgs());
            // BeforeProcess is raised outside the try, so if one of its handlers throws, the
            // finally block does not run and AfterProcess is not raised.
            try
            {
                this.LockMouse();
                // The economic unit ID is captured before saving so that SetIncomeFamily can find
                // the same unit in the list after SaveBenefitFamily.
                Guid EUId = _selectedIncomeFamily.ID;
                //Select the current card
                cEBTCard currentCard = EUCurrentActiveCard;
                // The active card is preferred and the hot card is used otherwise. With neither,
                // currentCard stays null and reading CardNr below throws; the finally block still
                // unlocks the mouse.
                if (currentCard == null)
                    currentCard = EUCurrentHotCard;

                //Get the status of the card
                EventArgs eventargs = new EventArgs(currentCard.CardNr.ToString());
                // The card number is published for the card reader service. _edisSuccess and
                // _cardStatus are read right after this, and only the subscription handlers in
                // this class set them.
                if (OnGetCardStatus != null)
                    OnGetCardStatus(this, eventargs);

                //Proceed only if we could succed to see the card 
                //and the card was not in a weird state
                if (_edisSuccess)
                {
                    bool cancelFlag = false;
                    // Status 17 leads to the load path below; any other status offers a Yes/No
                    // cancel prompt built from error message 10129.
                    if (_cardStatus != 17)//Card is not in Remote Issue Mode
                    {
                        cErrorMessage errmsg = null;
                        errmsg = _errorService.GetErrorMessage(10129);
                        DialogResult result = MessageBox.Show(errmsg.PublicErrorCd + " " + errmsg.PublicErrorDc, "Food Benefits",
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            // Choosing Yes marks the remote issuance CANC with the current time
                            // and removes the most recent saved participant issuances of the
                            // selected unit. Choosing No changes nothing and skips the save.
                            _currentRemoteIssuance.StatusCd = "CANC";
                            _currentRemoteIssuance.CancelDt = DateTimeOffset.Now;
                            DeleteMostRecentIssuances();
                            cancelFlag = true;
                        }

                    }
                    else
                    {
                        cErrorMessage errmsg = null;
                        errmsg = _errorService.GetErrorMessage(10130);
                        DialogResult result = MessageBox.Show(errmsg.PublicErrorCd + " " + errmsg.PublicErrorDc, "Food Benefits",
                                         MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                        if (result == DialogResult.OK)
                        {
                            // Choosing OK loads the remote issuance onto the card locally: the
                            // issuance is marked LOAD with the file name ONLINE and copied into a
                            // new card issuance flagged as an offline load.
                            bool trxadjstatus = false;
                            //Remove the remote issuance
                            _currentRemoteIssuance.StatusCd = "LOAD";
                            _currentRemoteIssuance.LoadFileNm = "ONLINE";
                            //Create a new issuance from the retrieved remote issuance response
                            cEBTIssuance ebtIssue = new cEBTIssuance();
                            ebtIssue.ID = Guid.NewGuid();
                            ebtIssue.EBTC_ID = currentCard.ID;
                            ebtIssue.IssueDt = _currentRemoteIssuance.IssueDt;
                            ebtIssue.EBTIssueTypeCd = _currentRemoteIssuance.EBTIssueTypeCd; 
                            ebtIssue.OfflineLoadIn = true;
                            // Only RMAV records become issued foods; an ADJU record only sets
                            // trxadjstatus, and other record types are ignored. Example: two RMAV
                            // records and one ADJU record give an issuance with two foods, and
                            // below, one adjustment transaction with one food.
                            foreach (cEBTRemoteIssuedFood ebtResIssue in _currentRemoteIssuance.cEBTRemoteIssuedFoodList)
                            {
                                if (ebtResIssue.RecordTypeCd == "RMAV")
                                {
                                    cEBTIssuedFood ebtIssueFood = new cEBTIssuedFood();
                                    ebtIssueFood.ID = Guid.NewGuid();
                                    ebtIssueFood.EBTI_ID = ebtIssue.ID;
                                    ebtIssueFood.DirectShipIn = ebtResIssue.DirectShipIn;
                                    ebtIssueFood.FirstUseDt = ebtResIssue.FirstUseDt;
                                    ebtIssueFood.LastUseDt = ebtResIssue.LastUseDt;
                                    ebtIssueFood.PCon_ID = ebtResIssue.PCon_ID;
                                    ebtIssueFood.Quantity = ebtResIssue.Quantity;
                                    ebtIssue.cEBTIssuedFoodList.Add(ebtIssueFood);
                                }
                                else if (ebtResIssue.RecordTypeCd == "ADJU")
                                {
                                    trxadjstatus = true;
                                }
                            }
                            currentCard.cEBTIssuanceList.Add(ebtIssue);


                            if (trxadjstatus)
                            {
                                // A single CRDB adjustment transaction collects every ADJU record.
                                // Its TransactionDt is the issue date minus one minute, so an
                                // issue time of 10:00 gives 09:59.
                                cEBTAdjustmentTransaction CurrEBTAdjT = new cEBTAdjustmentTransaction();
                                CurrEBTAdjT.ID = Guid.NewGuid();
                                CurrEBTAdjT.EBTC_ID = currentCard.ID;
                                CurrEBTAdjT.TransactionDt = ebtIssue.IssueDt.AddMinutes(-1);
                                CurrEBTAdjT.TransTypeCd = "CRDB";
                                foreach (cEBTRemoteIssuedFood ebtResAdjust in _currentRemoteIssuance.cEBTRemoteIssuedFoodList)
                                {
                                    if (ebtResAdjust.RecordTypeCd == "ADJU")
                                    {
                                        cEBTAdjustmentFood ebtTFood = new cEBTAdjustmentFood();
                                        ebtTFood.Quantity = ebtResAdjust.Quantity;
                                        ebtTFood.PCon_ID = ebtResAdjust.PCon_ID;
                                        ebtTFood.FirstUseDt = ebtResAdjust.FirstUseDt;
                                        ebtTFood.LastUseDt = ebtResAdjust.LastUseDt;
                                        ebtTFood.ID = Guid.NewGuid();
                                        ebtTFood.EBTA_ID = CurrEBTAdjT.ID;
                                        CurrEBTAdjT.cEBTAdjustmentFoodList.Add(ebtTFood);
                                    }
                                }
                                currentCard.cEBTAdjustmentTransactionList.Add(CurrEBTAdjT);
                            }

                            cancelFlag = true;
                        }
                    }
                    if (cancelFlag)
                    {
                        // Both accepted paths save the benefit family and then select the unit
                        // again by the ID captured earlier, because the save may replace the
                        // family objects in the list.
                        base.SaveBenefitFamily();
                        SetIncomeFamily(EUId);
                        // Writing the family into the service and reading it back leaves the
                        // field, the economic unit ID and the service pointing at the same family
                        // before the view is bound again.
                        _service.CurrentIncomeFamily = _selectedIncomeFamily;
                        _selectedIncomeFamily = _service.CurrentIncomeFamily;
                        _selectedEconomicUnit = _service.CurrentIncomeFamily.ID;
                        View.BindData();
                    }
                }
            }
            finally
            {
                // Runs on every exit from the try, including No or Cancel answers and exceptions,
                // so the mouse lock is released.
                this.UnLockMouse();
                if (AfterProcess != null) AfterProcess(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Delete the most recent issuances, since the OK button was selected.
        /// </summary>
        private void DeleteMostRecentIssuances()
        {
            // Makes two passes over the current participants whose current participant income
            // family is the selected unit. The first pass finds the latest CreateDt among saved
            // issuances; the second pass removes every saved issuance whose CreateDt is exactly
            // that value.
            ClientList<cParticipantEBTIssuance> deletedParticipantEBTIssuanceList = new ClientList<cParticipantEBTIssuance>();
            // MinValue is the starting point for the maximum. When no saved issuance exists it
            // stays MinValue, and the second pass then removes nothing unless some CreateDt equals
            // MinValue.
            DateTimeOffset maxCreateDate = DateTimeOffset.MinValue;
            // Needed to save this max date before its cleared
            //Loop through all the participants in the family
            foreach (cParticipant currPart in CurrentBenefitFamily.CurrentParticipants)
            {
                if (currPart.CurrentParticipantIncFamily != null && currPart.CurrentParticipantIncFamily.IncF_ID == this.SelectedEconomicUnit)
                {
                    foreach (cParticipantEBTIssuance ebtIssue in currPart.cParticipantEBTIssuanceList)
                    {
                        // Unsaved issuances are skipped in both passes, so only records that were
                        // already saved count toward the maximum or are removed.
                        if (!ebtIssue.isNew)
                        {
                            if (ebtIssue.CreateDt > maxCreateDate)
                            {
                                maxCreateDate = ebtIssue.CreateDt.Value;
                            }
                        }
                    }
                }
            }

            //Loop through all the participants in the family
            foreach (cParticipant currPart in CurrentBenefitFamily.CurrentParticipants)
            {
                //First we need to work under the assumption that no income determination
                //Was created only issuance w/benefits. If yes then we need to delete them all
                //If no then Delete only the certs with benefits associated to them

                if (currPart.CurrentParticipantIncFamily != null && currPart.CurrentParticipantIncFamily.IncF_ID == this.SelectedEconomicUnit)
                {
                    foreach (cParticipantEBTIssuance ebtIssue in currPart.cParticipantEBTIssuanceList)
                    {
                        if (!ebtIssue.isNew)
                        {
                            // Matching the exact maximum removes every issuance created at that
                            // same instant, across participants. Example: one participant with
                            // issuances at times T1 and T2 and another with one at T2 lose both T2
                            // entries and keep the T1 entry.
                            if (ebtIssue.CreateDt == maxCreateDate)
                            {
                                //Mark the food items to be deleted 
                                deletedParticipantEBTIssuanceList.Add(ebtIssue);
                                //Now delete pending items
                                currPart.cParticipantEBTIssuanceDeletedList.Add(ebtIssue);
                            }
                        }
                    }
                }

                //Now remove them from the main list
                foreach (cParticipantEBTIssuance ebtIssue in deletedParticipantEBTIssuanceList)
                {
                    // Removal waits until the enumeration above has finished, so the list is not
                    // changed while foreach walks it; the removed items remain in
                    // cParticipantEBTIssuanceDeletedList.
                    currPart.cParticipantEBTIssuanceList.Remove(ebtIssue);
                }
                // Cleared for each participant so that the next participant's removal loop handles
                // only its own issuances.
                deletedParticipantEBTIssuanceList.Clear();
            }
        }

        /// <summary>
        /// Leaves _selectedIncomeFamily unchanged when no unit has the given ID. Unlike the
        /// SelectedIncomeFamily setter, it does not update the service.
        /// </summary>
        internal void SetIncomeFamily(Guid incomeFamilyKey)
        {
            //Set the current Income Family
            foreach (cIncomeFamily family in this.CurrentBenefitFamily.cIncomeFamilyList)
            {
                if (family.ID == incomeFamilyKey)
                {
                    _selectedIncomeFamily = family;
                    return;
                }
            }
        }

        #endregion
        /// <summary>
        /// Pairs a display string with the income family it stands for.
        /// </summary>
        public class EconomicUnit
        {
            private string _DisplayText;
            private cIncomeFamily _sourceEntity;

            public string DisplayText
            {
                get { return _DisplayText; }
                set { _DisplayText = value; }
            }

            public cIncomeFamily SourceEntity
            {
                get { return _sourceEntity; }
                set { _sourceEntity = value; }
            }
        }

        /// <summary>
        /// Pairs a display string with an issued food entry.
        /// </summary>
        public class UseDateRange
        {
            private string _DisplayText;
            private cEBTIssuedFood _sourceEntity;

            public string DisplayText
            {
                get { return _DisplayText; }
                set { _DisplayText = value; }
            }

            public cEBTIssuedFood SourceEntity
            {
                get { return _sourceEntity; }
                set { _sourceEntity = value; }
            }
        }

        /// <summary>
        /// Pairs a display string with an issued food entry; it has the same public shape as
        /// UseDateRange.
        /// </summary>
        public class Details
        {
            private string _DisplayText;
            private cEBTIssuedFood _sourceEntity;
            private string _IssueType;

            public string DisplayText
            {
                get { return _DisplayText; }
                set { _DisplayText = value; }
            }

            public cEBTIssuedFood SourceEntity
            {
                get { return _sourceEntity; }
                set { _sourceEntity = value; }
            }
        }

        /// <summary>
        /// Gets the food product description from the detail product nbr
        /// </summary>
        /// <param name="PCon_ID">id of product food container</param>
        internal void GetProductDescription(Guid PCon_ID, ref string ShortDc, ref string LongDc, ref string CategoryNr, ref string CategoryDesc, ref string SubCategoryNr, ref string SubCategoryDesc, Guid ProdId)
        {
            // The product ID drives every lookup. Its product record gives FC_ID, which is matched
            // against food category IDs for the category number and name. The same product gives
            // the subcategory number, name and unit code, and that code is matched in code type 46
            // for LongDc and ShortDc. Any value that is not found leaves the caller's ref argument
            // as it was passed in.
            string tempcd = string.Empty;
            string sizecd = string.Empty;
            Guid Container_ID = Guid.Empty;

            //Get the container
            Hashtable ht = new Hashtable();
            ht.Add("ID", ProdId);
            cProductReadOnly ProductHash = null;
            cProdContainerReadOnly currContainer = null;
            ProductContainers.FindFirstInTheList(ht, ref currContainer);
            AllProducts.FindFirstInTheList(ht, ref ProductHash);
            // Without a matching product, Container_ID stays Guid.Empty, and the category lookup
            // finds nothing unless a category has that ID.
            if (ProductHash != null)
                Container_ID = ProductHash.FC_ID;

            //Getting the Category code
            CurrentFoodCategory(Container_ID, ref CategoryNr, ref CategoryDesc);
            //GETTING THE SUBCATEGORY CODE
            CurrentFoodSubcategory(ProdId, ref SubCategoryNr, ref SubCategoryDesc, ref sizecd);


            string SizeCd = sizecd;
            //getting the container size code
            if (!string.IsNullOrEmpty(SizeCd))
            {
                // The code type 46 list is fetched once and kept in _containerSizeDescriptions
                // until OnCloseView clears it.
                if (_containerSizeDescriptions == null)
                {
                    cCodeType codeType = _codeService.GetCodeList(46, false);
                    _containerSizeDescriptions = codeType.cCodeList;
                }

                //find specific container code
                foreach (cCode sizeCode in _containerSizeDescriptions)
                {
                    if (sizeCode.AssignedCd == SizeCd)
                    {
                        // ShortDc receives the matched AssignedCd itself, so when a match is found
                        // it equals the unit code.
                        LongDc = sizeCode.LongDc;
                        ShortDc = sizeCode.AssignedCd;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

            }

        }

        /// <summary>
        /// This method will allow the view to get the id of the specific food category when adjusting the food benefits.
        /// </summary>
        /// <param name="ctgNr"></param>
        /// <returns>Category ID</returns>
        internal Guid CurrentFoodCategoryID(byte ctgNr)
        {
            // Returns Guid.Empty when no category has that number; the first match in
            // FoodCategories order wins.
            Guid categoryID = Guid.Empty;

            //find specific food category
            foreach (cFoodCategoryReadOnly ctg in FoodCategories)
            {
                if (ctg.CategoryNr == ctgNr)
                {
                    categoryID = ctg.ID;
                    break;
                }
            }
            return categoryID;
        }


        /// <summary>
        /// this will get the hot card reason description of the hot card reason code.
        /// </summary>
        /// <param name="rsnCode">code to get description of.</param>
        /// <returns>the description of the hot card reason if found, otherwise the code itself.</returns>
        internal string GetHotCardReasonDescription(string rsnCode, DateTimeOffset? effDate)
        {
            // Example: a reason whose Name is 'Lost' with an effective date gives '(Lost, '
            // followed by the date in the current culture's short format and ')'; without a date
            // it gives '(Lost)'. An unknown code is returned as is, and a null or empty code gives
            // an empty string.
            string desc = string.Empty;
            if (!string.IsNullOrEmpty(rsnCode))
            {
                //find specific code
                Hashtable ht = new Hashtable();
                ht.Add("HotCardReasonCd", rsnCode);
                cHotCardReasonReadOnly hotRsn = new cHotCardReasonReadOnly();
                HotCardReasons.FindFirstInTheList(ht, ref hotRsn);

                if (hotRsn != null)
                {
                    if (effDate.HasValue)
                    {
                        desc = "(" + hotRsn.Name + ", " + effDate.Value.DateTime.ToShortDateString() + ")";
                    }
                    else
                    {
                        desc = "(" + hotRsn.Name + ")";
                    }
                }
                else desc = rsnCode;
            }
            return desc;
        }

        /// <summary>
        /// This method will allow the view to get the name of the specific food category when adjusting the food benefits.
        /// </summary>
        /// <param name="Container_ID"></param>
        internal void CurrentFoodCategory(Guid Container_ID, ref string CategoryNr, ref string CateogryDesc)
        {
            // Matches Container_ID against each category's own ID; with no match, the ref
            // arguments keep their incoming values.
            foreach (cFoodCategoryReadOnly ctg in FoodCategories)
            {
                if (ctg.ID == Container_ID)
                {
                    CategoryNr = Convert.ToString(ctg.CategoryNr);
                    CateogryDesc = ctg.Name;
                    return;
                }
                else
                {
                    continue;
                }
            }

        }
        internal cFoodCategoryReadOnly CurrentFoodCategory(byte CategoryNr)
        {
            // Returns null when no category has that number.
            cFoodCategoryReadOnly cfoodCategoryReadOnly = null;
            foreach (cFoodCategoryReadOnly ctg in FoodCategories)
            {
                if (ctg.CategoryNr == CategoryNr)
                {
                    cfoodCategoryReadOnly = ctg;
                    break;
                }
                else
                {
                    continue;
                }
            }
            return cfoodCategoryReadOnly;
        }

        internal cProductReadOnly CurrentFoodSubcategory(Guid FC_ID, short SubCategoryNr)
        {
            // Both the category ID and the subcategory number must match; otherwise the result is
            // null.
            cProductReadOnly productReadOnly = null;
            foreach (cProductReadOnly subcat in AllProducts)
            {
                if (subcat.FC_ID == FC_ID && subcat.SubCategoryNr == SubCategoryNr)
                {
                    productReadOnly = subcat;
                    break;
                }
            }
            return productReadOnly;
        }

        internal void CurrentFoodSubcategory(Guid prodID, ref string SubCategoryNr, ref string SubCateogryDesc, ref string UOM)
        {
            // UOM receives the product's UOMCd, which GetProductDescription then resolves to a
            // size description; with no match, all three ref arguments are left unchanged.
            foreach (cProductReadOnly subcat in AllProducts)
            {
                if (subcat.ID == prodID)
                {
                    SubCategoryNr = Convert.ToString(subcat.SubCategoryNr);
                    SubCateogryDesc = subcat.Name;
                    UOM = subcat.UOMCd;
                    return;
                }
                else
                {
                    continue;
                }
            }
        }
        internal string LocalAgencyClinic(Guid clinicID)
        {
            string la = string.Empty;
            string transString = string.Empty;
            transString = _localAgencyService.GetClinicIDLAIDClinicName(clinicID);
            char[] delimiter = new char[] { '-', ' ' };
            // Splits on both '-' and space. Example: '3-12 Main' gives '3', '12' and 'Main', which
            // are formatted as '03-012'. '3 - 12' gives an empty second part, which fails to
            // parse, so the text is returned unchanged. Text without any separator is also
            // returned as is.
            string[] fullString = transString.Split(delimiter);
            if (fullString.Length >= 2)
            {
                int laNr = 0;
                int clinicNr = 0;
                if (int.TryParse(fullString[0], out laNr) && int.TryParse(fullString[1], out clinicNr))
                {
                    la = laNr.ToString("00") + "-" + clinicNr.ToString("000");
                }
                else
                {
                    la = transString;
                }

            }
            else
            {
                la = transString;
            }
            return la;
        }

        /// <summary>
        /// Determines whether the family's card has pending remote issuances.
        /// </summary>
        /// <returns></returns>
        internal bool PendingRemoteIssuances()
        {
            // Online delivery returns false at once, before _currentRemoteIssuance is reset, so
            // any issuance that an earlier call stored there is kept.
            if (this.EBTDeliveryMode == "Online")
            {
                return false;
            }

            bool pendIssuancesFound = false;
            _currentRemoteIssuance = null;
            cEBTCard activeCard = this.EUCurrentActiveCard;
            if (activeCard == null)
            {
                activeCard = this.EUCurrentHotCard;
            }

            if (activeCard != null && activeCard.cEBTRemoteIssuanceList.Count > 0)
            {
                // Only issuances with status NOTS or AVAL are examined, and a food counts only
                // when its first use date is on or after the first day of the current month.
                // Example: food first usable from the 1st of this month qualifies, while food from
                // the previous month does not.
                DateTime issueMonthDate = new DateTime(DateAndTime.Today.Year, DateAndTime.Today.Month, 1);
                foreach (cEBTRemoteIssuance remoteIssue in activeCard.cEBTRemoteIssuanceList)
                {
                    if (remoteIssue.StatusCd == "NOTS" || remoteIssue.StatusCd == "AVAL")
                    {
                        foreach (cEBTRemoteIssuedFood remoteFood in remoteIssue.cEBTRemoteIssuedFoodList)
                        {
                            if (remoteFood.FirstUseDt >= issueMonthDate)
                            {
                                pendIssuancesFound = true;
                                _currentRemoteIssuance = remoteIssue;
                                // The break leaves only the food loop, so a later qualifying
                                // issuance in the card's list replaces an earlier one in
                                // _currentRemoteIssuance.
                                break;
                            }
                        }
                    }
                }
            }
            return pendIssuancesFound;
        }

        internal void CallLockMouse()
        {
            // Gives the view access to the base class's mouse lock; every call needs a matching
            // CallUnLockMouse, as CancelRemoteBenefits ensures with its finally block.
            this.LockMouse();
        }
        internal void CallUnLockMouse()
        {
            this.UnLockMouse();
        }

        /// <summary>
        /// Determins if the current grid data is available.
        /// if not then this method will display a message to the user.
        /// </summary>
        public bool IsDataAvailable()
        {
            bool retVal = true;
            //if needed data is not available. disable the save for all the grid controls
            //this will prevent saving the data.
            if (!base.WorkItem.Services.Get<ICacheConfigService>(true).IsDataAvailable(1))
            {

                retVal = false;
                cErrorMessage errmsg = base.WorkItem.Services.Get<IErrorMessageService>(true).GetErrorMessage(9557);
                // The word 'Food' is put into the message text's format placeholder, so the stored
                // text must be a valid format string.
                errmsg.PublicErrorDc = string.Format(errmsg.PublicErrorDc, "Food");

                MessageBox.Show(errmsg.PublicErrorDc, "Wait State");
            }
            return retVal;
        }

        /// <summary>
        /// pass in selected cardcontents to UI
        /// </summary>
        /// <param name="cardContentsXML"></param>
        public void LoadCardContentXML(string cardContentsXML)
        {
            // XML that is blank or only whitespace shows a message box instead of raising the
            // event; when no one has subscribed, non-blank XML is dropped without notice.
            if (!string.IsNullOrWhiteSpace(cardContentsXML))
            {
                if (OnLoadCardContentXML != null)
                    OnLoadCardContentXML(this, new EventArgs(cardContentsXML));
            }
            else
                MessageBox.Show("Card contents is not available");
        }

        public cEBTIssuance GetLatestIssuance(DateTime firstdate, bool skipREMO)
        {
            // Delegates to the issuance EBT service that was reset on injection, passing firstdate
            // and skipREMO through unchanged.
            return _issueEBTService.LatestIssuance(firstdate, skipREMO);
        }

        #endregion
    }
}
