/*
 * Reads the card XML from the work item's shared state when the view is ready, passes it to the
 * view and asks the view to bind it. Closing comes from the view's button or from the
 * "CloseYourView" and "Close" events, and runs one sequence: close the view, remove the state
 * entry, dispose the view, then dispose the presenter.
 */
namespace TALMEBEX.FoodBenefitsEBT
{
	using TALMEBEX.Infrastructure.Interface;
	using TALMEBEX.FoodBenefitsEBT.Constants;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using System;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI;

    /// <summary>
    /// Presenter for the CardContentsXML smart part.
    /// </summary>
    public class CardContentsXMLPresenter : Presenter<ICardContentsXML>
	{
        /// <summary>
        /// Executes after the view is added to the presenter.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
            this.View.CardXML = Convert.ToString(this.WorkItem.State[WorkItemStateNames.CardXML]);
			
            // The XML must be set before this call, because binding reads it.
            this.View.BindData();
        }

		public void OnCloseView()
		{
			this.CloseView();
			if (this.WorkItem.State[WorkItemStateNames.CardXML] != null)
			{
				this.WorkItem.State.Remove(WorkItemStateNames.CardXML);
			}

			if (this.View is IDisposable)
			{
				((IDisposable)this.View).Dispose();
			}

			// The presenter is disposed last, after its WorkItem and View are no longer needed.
			this.Dispose();
		}

		private void CloseMyView(EventArgs<bool> e)
		{
			this.OnCloseView();
		}

		[EventSubscription("CloseYourView", Thread = ThreadOption.UserInterface)]
		public void OnCloseMyView(object sender, EventArgs<bool> e)
		{
			this.CloseMyView(e);
		}

		[EventSubscription("Close", Thread = ThreadOption.UserInterface)]
		public void OnClose(object sender, EventArgs<bool> e)
		{
			this.CloseMyView(e);
		}
	}
}
