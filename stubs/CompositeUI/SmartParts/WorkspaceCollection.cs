// Stand-in for the Composite UI Application Block (CAB): a work item's workspaces by name, with lookups that fall back to the parent.
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>A work item's workspaces by name; lookups fall back to the parent work item.</summary>
    public class WorkspaceCollection
    {
        #region Fields

        private readonly WorkItem _workItem;
        private readonly Dictionary<string, IWorkspace> _workspaces = new Dictionary<string, IWorkspace>();

        #endregion

        #region Members

        internal WorkspaceCollection(WorkItem workItem)
        {
            this._workItem = workItem;
        }

        /// <summary>The workspace with the name here or in a parent, or null.</summary>
        public IWorkspace this[string name] => this.Get(name);

        /// <summary>Adds a workspace under the name.</summary>
        public void Add(IWorkspace workspace, string name) => this._workspaces.Add(name, workspace);

        /// <summary>Whether a workspace with the name exists here or in a parent.</summary>
        public bool Contains(string name) => this.Get(name) != null;

        /// <summary>The workspace with the name here or in a parent, or null.</summary>
        public IWorkspace Get(string name)
        {
            for (WorkItem current = this._workItem; current != null; current = current.Parent)
            {
                if (current.Workspaces._workspaces.TryGetValue(name, out IWorkspace workspace))
                {
                    return workspace;
                }
            }

            return null;
        }

        #endregion
    }
}
