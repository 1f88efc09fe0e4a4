using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Base of a module's controller: it lives in the module's controlled work item, is run once
    /// when the module loads, and opens the module's views in the shell's workspaces.
    /// Views are built in the work item's smart parts, so their [CreateNew] presenters and
    /// [ServiceDependency] members are injected.
    /// </summary>
    public abstract class WorkItemController
    {
        private WorkItem _workItem;

        /// <summary>
        /// The controlled work item that holds this controller.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return this._workItem; }
            set { this._workItem = value; }
        }

        /// <summary>
        /// Starts the module: registers its services, extends the shell, subscribes its views.
        /// </summary>
        public abstract void Run();

        /// <summary>
        /// Builds a new view of type TView and shows it in the named workspace.
        /// </summary>
        protected TView ShowViewInWorkspace<TView>(string workspaceName)
        {
            TView view = this.WorkItem.SmartParts.AddNew<TView>();
            this.GetWorkspace(workspaceName).Show(view);
            return view;
        }

        /// <summary>
        /// Builds a new view of type TView and shows it in the named workspace as the info says
        /// (e.g. a dialog titled from a WindowSmartPartInfo).
        /// </summary>
        protected TView ShowViewInWorkspace<TView>(ISmartPartInfo smartPartInfo, string workspaceName)
        {
            TView view = this.WorkItem.SmartParts.AddNew<TView>();
            this.GetWorkspace(workspaceName).Show(view, smartPartInfo);
            return view;
        }

        /// <summary>
        /// Shows a view built earlier (see CreateView) in the named workspace as the info says.
        /// </summary>
        protected void ShowViewInWorkspace(object view, ISmartPartInfo smartPartInfo, string workspaceName)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            IWorkspace workspace = this.GetWorkspace(workspaceName);
            if (smartPartInfo == null)
            {
                workspace.Show(view);
            }
            else
            {
                workspace.Show(view, smartPartInfo);
            }
        }

        /// <summary>
        /// Builds a view of type TView under the given id without showing it, so the caller can
        /// set it up first; a view already held under that id is given back as it is.
        /// </summary>
        protected TView CreateView<TView>(string id)
        {
            if (id != null && this.WorkItem.SmartParts.Contains(id))
            {
                object existing = this.WorkItem.SmartParts.Get(id);
                if (existing is TView)
                {
                    return (TView)existing;
                }
            }

            return this.WorkItem.SmartParts.AddNew<TView>(id);
        }

        /// <summary>
        /// The workspace registered under the name in this work item or a parent of it.
        /// </summary>
        protected IWorkspace GetWorkspace(string workspaceName)
        {
            IWorkspace workspace = this.WorkItem.Workspaces[workspaceName];
            if (workspace == null)
            {
                throw new InvalidOperationException(string.Format("No workspace is registered as \"{0}\".", workspaceName));
            }

            return workspace;
        }
    }
}
