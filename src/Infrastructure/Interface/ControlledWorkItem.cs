using Microsoft.Practices.CompositeUI;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// A module's work item, holding the module's controller: the controller is built into the
    /// work item's items when the work item is initialized, so it is injected and its event
    /// subscriptions are wired. Used as
    /// <c>rootWorkItem.WorkItems.AddNew&lt;ControlledWorkItem&lt;ModuleController&gt;&gt;().Controller.Run()</c>.
    /// </summary>
    public class ControlledWorkItem<TController> : WorkItem
    {
        private TController _controller;

        /// <summary>
        /// The module's controller.
        /// </summary>
        public TController Controller
        {
            get { return this._controller; }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            this._controller = this.Items.AddNew<TController>();
        }
    }
}
