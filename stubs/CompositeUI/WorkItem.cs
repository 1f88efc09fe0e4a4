// Stand-in for the Composite UI Application Block (CAB): the work item, a container of services, state, items, smart parts, child work items and workspaces.
using System;
using System.Linq;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>A container of services, state, items, smart parts, child work items and workspaces; the topmost one owns the event broker.</summary>
    public class WorkItem
    {
        #region Fields

        private readonly EventTopicCollection _eventTopics = new EventTopicCollection();
        private bool _initialized;

        #endregion

        #region Constructors

        /// <summary>Creates a work item; it is a root until it is added to another work item.</summary>
        public WorkItem()
        {
            this.Services = new ServiceCollection(this);
            this.Items = new ManagedObjectCollection<object>(this);
            this.SmartParts = new ManagedObjectCollection<object>(this);
            this.WorkItems = new ManagedObjectCollection<WorkItem>(this);
            this.Workspaces = new WorkspaceCollection(this);
        }

        #endregion

        #region Properties

        /// <summary>The work item's identifier (a new Guid string, or the id it was added under).</summary>
        public string ID { get; internal set; } = Guid.NewGuid().ToString();

        /// <summary>The work item this one was added to; null for a root.</summary>
        public WorkItem Parent { get; internal set; }

        /// <summary>The topmost work item.</summary>
        public WorkItem RootWorkItem => this.Parent == null ? this : this.Parent.RootWorkItem;

        /// <summary>Services; lookups fall back to the parent.</summary>
        public ServiceCollection Services { get; }

        /// <summary>Named state values.</summary>
        public State State { get; } = new State();

        /// <summary>Objects kept by the work item.</summary>
        public ManagedObjectCollection<object> Items { get; }

        /// <summary>Views kept by the work item.</summary>
        public ManagedObjectCollection<object> SmartParts { get; }

        /// <summary>Child work items.</summary>
        public ManagedObjectCollection<WorkItem> WorkItems { get; }

        /// <summary>Named workspaces; lookups fall back to the parent.</summary>
        public WorkspaceCollection Workspaces { get; }

        /// <summary>The event topics of the root work item (one broker per root).</summary>
        public EventTopicCollection EventTopics => this.RootWorkItem._eventTopics;

        #endregion

        #region Methods

        /// <summary>Injects and wires a root work item itself, then runs <see cref="OnInitialized"/> once.</summary>
        public void InitializeRootWorkItem()
        {
            ObjectFactory.BuildUp(this, this);
            this.EventTopics.Wire(this, this);
            this.EnsureInitialized();
        }

        /// <summary>Terminates the child work items, removes the items and smart parts (unwiring their events) and leaves the parent.</summary>
        public void Terminate()
        {
            this.WorkItems.ToList().ForEach(child => child.Terminate());
            this.Items.ToList().ForEach(this.Items.Remove);
            this.SmartParts.ToList().ForEach(this.SmartParts.Remove);
            this.EventTopics.Unwire(this);
            this.Parent?.WorkItems.Remove(this);
        }

        /// <summary>Called once the work item has been built and added to its parent (or initialised as a root).</summary>
        protected virtual void OnInitialized()
        {
        }

        internal bool Holds(object item) => this.Items.ContainsObject(item) || this.SmartParts.ContainsObject(item);

        internal void EnsureInitialized()
        {
            if (!this._initialized)
            {
                this._initialized = true;
                this.OnInitialized();
            }
        }

        #endregion
    }
}
