// Stand-in for the Composite UI Application Block (CAB): a work item's services, with lookups that fall back to the parent.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Services registered by type in a work item; lookups fall back to the parent work item.</summary>
    public class ServiceCollection
    {
        #region Fields

        private readonly WorkItem _workItem;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        #endregion

        #region Members

        internal ServiceCollection(WorkItem workItem)
        {
            this._workItem = workItem;
        }

        /// <summary>Registers an instance as <typeparamref name="TService"/>.</summary>
        public void Add<TService>(TService instance) => this.Add(typeof(TService), instance);

        /// <summary>Registers an instance under a service type (throws ArgumentException when one is there); the instance is injected and wired to the event broker.</summary>
        public void Add(Type serviceType, object instance)
        {
            if (!serviceType.IsInstanceOfType(instance) || this._services.ContainsKey(serviceType))
            {
                throw new ArgumentException("The instance is not a " + serviceType.FullName + ", or one is already registered.", nameof(instance));
            }

            this._services.Add(serviceType, instance);
            ObjectFactory.BuildUp(instance, this._workItem);
            this._workItem.EventTopics.Wire(instance, this._workItem);
        }

        /// <summary>Builds a <typeparamref name="TService"/> in the work item and registers it.</summary>
        public TService AddNew<TService>() => this.AddNew<TService, TService>();

        /// <summary>Builds a <typeparamref name="TService"/> in the work item and registers it as <typeparamref name="TRegisterAs"/>.</summary>
        public TService AddNew<TService, TRegisterAs>()
            where TService : TRegisterAs
        {
            TService service = (TService)ObjectFactory.Build(typeof(TService), this._workItem);
            this.Add(typeof(TRegisterAs), service);
            return service;
        }

        /// <summary>Gets a service, or null when absent.</summary>
        public TService Get<TService>() => (TService)this.Get(typeof(TService), false);

        /// <summary>Gets a service; when <paramref name="ensureExists"/> and absent, throws <see cref="ServiceMissingException"/>.</summary>
        public TService Get<TService>(bool ensureExists) => (TService)this.Get(typeof(TService), ensureExists);

        /// <summary>Gets a service, or null when absent.</summary>
        public object Get(Type serviceType) => this.Get(serviceType, false);

        /// <summary>Gets a service from this work item or its parents; when <paramref name="ensureExists"/> and absent, throws <see cref="ServiceMissingException"/>.</summary>
        public object Get(Type serviceType, bool ensureExists)
        {
            for (WorkItem current = this._workItem; current != null; current = current.Parent)
            {
                if (current.Services._services.TryGetValue(serviceType, out object service))
                {
                    return service;
                }
            }

            return ensureExists ? throw new ServiceMissingException(serviceType) : (object)null;
        }

        /// <summary>Whether a <typeparamref name="TService"/> is registered here or in a parent.</summary>
        public bool Contains<TService>() => this.Get(typeof(TService), false) != null;

        /// <summary>Removes the <typeparamref name="TService"/> registered in this work item and unwires it.</summary>
        public void Remove<TService>()
        {
            if (this._services.TryGetValue(typeof(TService), out object service) && this._services.Remove(typeof(TService)) && !this._services.ContainsValue(service))
            {
                this._workItem.EventTopics.Unwire(service);
            }
        }

        #endregion
    }
}
