/*
 * Shows a modal pop-up that checks whether the benefit items about to be issued or transferred
 * match the items already on the client's card, then broadcasts the user's decision. When
 * IssueService is injected, the card number, economic unit and family identifiers are copied from
 * it, while the item dictionaries are read live from the card and issue services on every access.
 * OnViewReady makes the "ModalWindows" workspace closable and asks the view to bind its data. The
 * view can then call CompareItems and pass the user's choice to SendCompareItemsReponse, which
 * raises the global CompareItemsResponse event. The mouse-lock methods forward directly to the
 * base presenter.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ErrorMessageController.Interface.Services;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Library;
using TALMEBEX.Infrastructure.Library.UI;



#endregion

namespace TALMEBEX.FoodBenefitsEBT.Views
{
    public class CompareItemsPresenter : Presenter<ICompareItemsPopUp>
    {
        #region EventPublications

        /// <summary>
        /// Global scope delivers the accept or decline result to subscribers anywhere in the
        /// application, not only within this work item.
        /// </summary>
        [EventPublication("CompareItemsResponse", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> CompareItemsResponse;
        #endregion

        #region Properties
        public string CardNumber
        {
            get
            {
                string rtn = string.Empty;
                // A value of 16 or more characters is split into two groups of eight, so
                // "1234567890123456" becomes "12345678-90123456" and any characters past the
                // sixteenth are dropped. Shorter or null values are returned unchanged.
                if (_cardNumber != null && _cardNumber.Length >= 16)
                {
                    rtn = _cardNumber.Substring(0, 8) + "-" + _cardNumber.Substring(8, 8);
                }
                else
                {
                    rtn = _cardNumber;
                }

                return rtn;
            }

        }
        public string EUNumber
        {
            get { return _euNumber; }
        }

        public string EUName
        {
            get { return _euName; }
        }

        public string FFFamilyID
        {
            get { return _ffFamilyID; }
        }

        public Dictionary<IssuanceDates,
           ClientList<IssuanceItem>> ItemsToIssue
        {
            get { return CardService.ItemsToIssue; }
        }
        public Dictionary<IssuanceDates,
          ClientList<IssuanceItem>> ItemsOnCard
        {
            get { return CardService.ItemsOnCard; }
        }
        public Dictionary<IssuanceDates,
          ClientList<IssuanceItem>> ItemsToTransfer
        {
            get { return IssueService.ItemsToTransfer; }
        }

        public bool IsOnline
        {
            get { return _issueService.IsOnline; }
        }
        #endregion

        #region ServiceDependencies

        [ServiceDependency]
        public IErrorMessageService ErrorService
        {
            get { return _errorService; }
            set { _errorService = value; }
        }

        [ServiceDependency]
        public IFoodIssuanceEBTService IssueService
        {
            get { return _issueService; }
            set 
            { 
                _issueService = value;
                // These values are cached when the service is injected, so the related properties
                // do not follow later changes on the service. MostRecentActiveCard,
                // CurrentIncomeFamily and CurrentBenefitFamily must already be set, because each
                // is dereferenced here.
                _cardNumber = _issueService.MostRecentActiveCard.CardNr.ToString();
                _euNumber = _issueService.CurrentIncomeFamily.EconomicUnitNr.ToString();
                _euName =_issueService.CurrentIncomeFamily.Description;
                _ffFamilyID =_issueService.CurrentBenefitFamily.FFFamilyID.ToString();

            }
        }

        [ServiceDependency]
        public IDistributionPurchaseEBTService DistService
        {
            get { return _distService; }
            set { _distService = value; }
        }

        [ServiceDependency]
        public ICardEBTService CardService
        {
            get { return _cardService; }
            set { _cardService = value; }
        }

        #endregion

        #region Attributes
        private IErrorMessageService _errorService;
        private IFoodIssuanceEBTService _issueService;
        private IDistributionPurchaseEBTService _distService;
        private ICardEBTService _cardService;
        private string _cardNumber;
        private string _euNumber;
        private string _euName;
        private string _ffFamilyID;
        private WindowWorkspace _myWorkSpace;
        #endregion
        public void OnCloseView()
        {
            CloseView();
        }


        public override void OnViewReady()
        {
            base.OnViewReady();
          
            // The cast requires the "ModalWindows" workspace to be a WindowWorkspace. Binding
            // happens last, so the view reads properties only after this setup.
            _myWorkSpace = (WindowWorkspace)WorkItem.Workspaces.Get("ModalWindows");
            _myWorkSpace.CanClose = true;

            View.BindData();
        }

        /// <summary>
        /// Returns true only when both dictionaries hold the same cycle dates and each date's lists
        /// have equal length, with every passed item found on the card at the same Quantity. For
        /// example, issue {D1: [A qty 2]} against card {D1: [A qty 3]} passes the Contains check
        /// but fails the quantity check.
        /// </summary>
        internal bool CompareItems()
        {
            // View.ForTransfer chooses the transfer items instead of the issuance items as the
            // side compared against the card.
            Dictionary<IssuanceDates,
           ClientList<IssuanceItem>> issueItems = View.ForTransfer ?
                ItemsToTransfer : ItemsToIssue;
            // With equal counts, confirming that each issue key exists on the card is enough to
            // prove the two key sets are identical.
            if (issueItems.Count != ItemsOnCard.Count)
            {
                return false;
            }
            foreach (IssuanceDates cycleDate in issueItems.Keys)
            {
                ClientList<IssuanceItem> listPassed =
                   issueItems[cycleDate];
                if (!ItemsOnCard.ContainsKey(cycleDate))
                {
                    return false;
                }
                ClientList<IssuanceItem> listOnCard =
                   ItemsOnCard[cycleDate];
                if (listOnCard.Count != listPassed.Count)
                {
                    return false;
                }
                foreach (IssuanceItem item in listPassed)
                {
                    if (!listOnCard.Contains(item))
                    {
                        return false;
                    }
                    // Find returns the card's own instance so its Quantity can be compared; Equals
                    // alone does not settle the quantity match.
                    IssuanceItem cardItem = listOnCard.Find
                                            (
                                            delegate(IssuanceItem ii)
                                            {
                                                return ii.Equals(item);
                                            }
                                            );
                    if (cardItem == null)
                    {
                        return false;
                    }
                    if (item.Quantity != cardItem.Quantity)
                    {
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        internal void SendCompareItemsReponse(bool accept)
        {
            EventArgs<bool> args = new EventArgs<bool>(accept);
            if (CompareItemsResponse != null)
            {
                CompareItemsResponse(this, args);
            }

        }

        /// <summary>
        /// Thin internal wrappers let the view reach the base presenter's mouse-lock methods.
        /// </summary>
        internal void CallLockMouse()
        {
            LockMouse();
        }

        internal void CallUnLockMouse()
        {
            UnLockMouse();
        }

        internal void CallTempUnlockMouse()
        {
            TempUnLockMouse();
        }

        internal void CallTempRelockMouse()
        {
            TempReLockMouse();
        }

    }
}
