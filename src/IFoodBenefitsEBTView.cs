/*
 * View contract for the food benefits EBT screen. Read-only properties report the user's mailing,
 * proration and override choices and their reasons. The methods set up, bind and format the view,
 * and IssuanceChanged passes it an issuance with a flag saying whether it was added.
 */
using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Interface;
using CDM = TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;


namespace TALMEBEX.FoodBenefitsEBT
{
    public interface IFoodBenefitsEBTView
    {
        bool CardMailed { get;}
        string CardMailedReason { get; }
        bool ProrationOverriden { get; }
        string IssueOverridenReason { get; }
        string ReIssueOverrideReason { get; }

        void SetupStandardView(bool firstTime);
        void BindData(bool firstTime);
        void BindEBTTreeview();
        void FormatProrationButtons();
        void FormatInitialView();
        void CheckForUnsentBenefits();

        bool selectedOverride { get; }
        bool SelectedOriginal { get; }

        void IssuanceChanged(CDM.cParticipantEBTIssuance issuance, bool wasAdded);

        /// <summary>
        /// Unlike the other reason properties, the manual adjustment reason code and text can be
        /// both read and written.
        /// </summary>
        string ManAdjustReasonCode { get; set; }
        string ManAdjustReason { get; set; }
    }
}
