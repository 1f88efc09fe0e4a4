/*
 * Hooks the food benefits module into the shell: Run registers two entity translators with the
 * work item's translator service, then event subscriptions open views when their topics are
 * published. Each handler runs on the user interface thread and shows its view in the main
 * workspace or, for pop-ups, in the modal windows workspace with a dialog title. After showing,
 * the handler removes the view from the work item's smart parts collection. The card contents
 * dialog also depends on a value written to work item state first.
 */
using System;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using TALMEBEX.Infrastructure.Library.UI;
using TALMEBEX.FoodBenefitsEBT.Constants;
using TALMEBEX.FoodBenefitsEBT.EntityTranslators;
using TALMEBEX.FoodBenefitsEBT.Views;
using TALMEBEX.Infrastructure.Library;

namespace TALMEBEX.FoodBenefitsEBT
{
    public class ModuleController : WorkItemController
    {
        public override void Run()
        {
            // Translators are registered first, before the other setup steps in Run.
            RegisterEntityTranslators();

            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        private void AddServices()
        {
        }

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
        }

        private void AddViews()
        {
        }

        /// <summary>
        /// Runs when the topic for the food benefits node is published and shows that view in the
        /// main workspace.
        /// </summary>
        [EventSubscription("nodeClinicServicesFoodsEBTOnlyFoodBenefits", Thread = ThreadOption.UserInterface)]
        public void OnShowFoodBenefitsEBT(object sender, EventArgs e)
        {
            try
            {
                FoodBenefitsEBTView l_view = ShowViewInWorkspace<FoodBenefitsEBTView>("MainWorkspace");
                WorkItem.SmartParts.Remove(l_view);
            }
            catch (Exception ex)
            {
                // Only the message is kept: the new exception carries neither the original
                // exception type nor its stack trace.
                throw new ArgumentException(ex.Message);
            }            
        }

        [EventSubscription("nodeClinicServicesFoodsEBTOnlyAuditTrail", Thread = ThreadOption.UserInterface)]
        public void OnShowAuditTrailEBT(object sender, EventArgs e)
        {
            try
            {
                AuditTrailView l_view = ShowViewInWorkspace<AuditTrailView>("MainWorkspace");
                WorkItem.SmartParts.Remove(l_view);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ex.Message);
            }
        }

		/// <summary>
		/// Overload for the family audit trail topic; it ignores the Guid and int carried in the
		/// event data and shows the same view as the handler above.
		/// </summary>
		[EventSubscription("Get Family Audit Trail", Thread = ThreadOption.UserInterface)]
		public void OnShowAuditTrailEBT(object sender, EventArgs<Guid, int> e)
		{
			try
			{
				AuditTrailView l_view = ShowViewInWorkspace<AuditTrailView>("MainWorkspace");
				WorkItem.SmartParts.Remove(l_view);
			}
			catch (Exception ex)
			{
				throw new ArgumentException(ex.Message);
			}
		}


        [EventSubscription("CardContentsXMLPopUp", Thread = ThreadOption.UserInterface)]
        public void OnLoadCardContentsXML(object sender, EventArgs<string> e) 
        {
            WindowSmartPartInfo l_info = new DialogSmartPartInfo();
            l_info.Title = "Card Contents";
            // The card XML is placed in work item state before the dialog is shown, so the view
            // can read it under the same key.
            WorkItem.State[WorkItemStateNames.CardXML] = e.Data;


            // The view is shown after the state entry is set, so the XML is already stored under
            // that key when the view is shown.
            CardContentsXML l_view = ShowViewInWorkspace<CardContentsXML>(l_info, "ModalWindows");
            WorkItem.SmartParts.Remove(l_view);
        }
        [EventSubscription("EUBalanceToIssuePopup", Thread = ThreadOption.UserInterface)]
        public void EUBalanceToIssuePopupEventHandler(object sender, EventArgs e)
        {
            WindowSmartPartInfo l_info = new DialogSmartPartInfo();
            l_info.Title = "Economic Unit Balance-to-Issue";
            EUBalanceToIssuePopup l_view = ShowViewInWorkspace<EUBalanceToIssuePopup>(l_info, "ModalWindows");
            WorkItem.SmartParts.Remove(l_view);
        }

        [EventSubscription("CompareItemsPopUp", Thread = ThreadOption.UserInterface)]
        public void CompareItemsPopupEventHandler(object sender, EventArgs<bool> e)
        {
            WindowSmartPartInfo l_info = new DialogSmartPartInfo();
            l_info.Title = "Verify Issuance";

            CompareItemsPopUp l_view;
            // The view is created before it is shown so that its flag can be set first, which the
            // other pop-ups do not need.
            l_view = CreateView<CompareItemsPopUp>("CompareItemsPopUp");
            // The event's boolean is copied onto the view before it is shown.
            l_view.ForTransfer = e.Data;//set boolean

            ShowViewInWorkspace(l_view, l_info, "ModalWindows");
            WorkItem.SmartParts.Remove(l_view);
        }

        private void RegisterEntityTranslators()
        {
            // Passing true makes the lookup throw if no translator service is registered, instead
            // of returning null.
            IEntityTranslatorService translatorService = WorkItem.Services.Get<IEntityTranslatorService>(true);
            translatorService.RegisterEntityTranslator(new SignatureCaptureDataSetTranslator());
            translatorService.RegisterEntityTranslator(new SignatureImageTranslator());
        }
    }
}
