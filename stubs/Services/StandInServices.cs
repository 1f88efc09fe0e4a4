// Adds the stand-in services to the application's root work item.
using Microsoft.Practices.CompositeUI;
using TALMEBEX.CacheConfigController.Interface.Services;
using TALMEBEX.CacheConfigController.Services;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.ClinicServicesDataModule.Services;
using TALMEBEX.CodeController.Interface.Services;
using TALMEBEX.CodeController.Services;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.EBTServices.Services;
using TALMEBEX.ErrorMessageController.Interface.Services;
using TALMEBEX.ErrorMessageController.Services;
using TALMEBEX.FoodRuleController.Interface.Services;
using TALMEBEX.FoodRuleController.Services;
using TALMEBEX.HotCardReasonsController.Interface.Services;
using TALMEBEX.HotCardReasonsController.Services;
using TALMEBEX.LAClinicCountiesController.Interface.Services;
using TALMEBEX.LAClinicCountiesController.Services;
using TALMEBEX.LoginController.Interface.Services;
using TALMEBEX.LoginController.Services;
using TALMEBEX.SecurityController.Interface.Services;
using TALMEBEX.SecurityController.Services;
using TALMEBEX.SignatureCaptureController.Interface.Services;
using TALMEBEX.SignatureCaptureController.Services;
using TALMEBEX.SystemAdminCSProxyService;
using TALMEBEX.SystemParameterController.Interface.Services;
using TALMEBEX.SystemParameterController.Services;
using TALMEBEX.UserController.Interface.Services;
using TALMEBEX.UserController.Services;

namespace TALMEBEX.Services.Stubs
{
    /// <summary>
    /// Puts the stand-ins for the application's services in a work item.
    /// </summary>
    public static class StandInServices
    {
        #region Methods

        /// <summary>
        /// Loads the data file and adds a stand-in for every service the module asks for.
        /// </summary>
        public static StandInData AddTo(WorkItem workItem, string dataFile)
        {
            StandInData data = StandInData.Load(dataFile);
            ClinicServicesDataModuleService clinicService = new ClinicServicesDataModuleService(data);
            workItem.Services.Add<IClinicServicesDataModuleService>(clinicService);
            workItem.Services.Add<ICodeService>(new CodeService(data));
            workItem.Services.Add<IErrorMessageService>(new ErrorMessageService(data));
            workItem.Services.Add<IUserService>(new UserService(data));
            workItem.Services.Add<ILoginService>(new LoginService());
            workItem.Services.Add<ISystemParameterService>(new SystemParameterService(data));
            workItem.Services.Add<IFoodRuleService>(new FoodRuleService(data));
            workItem.Services.Add<IHotCardReasonService>(new HotCardReasonService(data));
            workItem.Services.Add<ILocalAgencyService>(new LocalAgencyService(data));
            workItem.Services.Add<ISecurityService>(new SecurityService(data));
            workItem.Services.Add<ICacheConfigService>(new CacheConfigService(data));
            workItem.Services.Add<ISystemAdminClinicService>(new SystemAdminClinicService());
            workItem.Services.Add<ISignatureCaptureService>(new SignatureCaptureService());

            // The EBT services share one session with the host and the card; the card and the
            // distribution service raise topics, so they are items of the work item too.
            EBTSession session = new EBTSession(data, clinicService);
            CardEBTService card = new CardEBTService(session);
            DistributionPurchaseEBTService distribution = new DistributionPurchaseEBTService(session);
            workItem.Services.Add<IFoodBenefitsEBTService>(new FoodBenefitsEBTService(session));
            workItem.Services.Add<IFoodIssuanceEBTService>(new FoodIssuanceEBTService(session, card));
            workItem.Services.Add<IDistributionPurchaseEBTService>(distribution);
            workItem.Services.Add<IPendingBenefitValidationEBTService>(new PendingBenefitValidationEBTService(session));
            workItem.Services.Add<ICardEBTService>(card);
            workItem.Items.Add(card);
            workItem.Items.Add(distribution);
            return data;
        }

        #endregion
    }
}
