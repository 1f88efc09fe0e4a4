// Stand-in for the Composite UI Application Block (CAB): a work item's collection of objects kept by id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Objects kept by a work item under string ids; objects added are injected and wired to the event broker.</summary>
    public class ManagedObjectCollection<T> : IEnumerable<T>
    {
        #region Fields

        private readonly WorkItem _workItem;
        private readonly List<KeyValuePair<string, T>> _entries = new List<KeyValuePair<string, T>>();

        #endregion

        #region Members

        internal ManagedObjectCollection(WorkItem workItem)
        {
            this._workItem = workItem;
        }

        /// <summary>The number of objects.</summary>
        public int Count => this._entries.Count;

        /// <summary>The object stored under the id, or null.</summary>
        public T this[string id] => this.Get(id);

        /// <summary>Builds a <typeparamref name="TType"/> in the work item and stores it under a new Guid id (a work item under its ID).</summary>
        public TType AddNew<TType>() where TType : T => (TType)this.AddNew(typeof(TType), null);

        /// <summary>Builds a <typeparamref name="TType"/> in the work item and stores it under the id.</summary>
        public TType AddNew<TType>(string id) where TType : T => (TType)this.AddNew(typeof(TType), id);

        /// <summary>Builds an object of the type in the work item and stores it under a new Guid id.</summary>
        public T AddNew(Type type) => this.AddNew(type, null);

        /// <summary>Stores an object under a new Guid id (a work item under its ID).</summary>
        public void Add(T item) => this.Add(item, null);

        /// <summary>Stores an object under the id, unless already stored; it is injected once, wired to the event broker and, for a work item, made a child and initialised.</summary>
        public void Add(T item, string id)
        {
            if (item == null || this.ContainsObject(item))
            {
                return;
            }

            WorkItem child = item as WorkItem;
            id = id ?? child?.ID ?? Guid.NewGuid().ToString();
            if (this.Contains(id))
            {
                throw new ArgumentException("An object is already stored under the id " + id + ".", nameof(id));
            }

            if (child != null)
            {
                child.Parent = this._workItem;
                child.ID = id;
            }

            ObjectFactory.BuildUp(item, this._workItem);
            this._entries.Add(new KeyValuePair<string, T>(id, item));
            this._workItem.EventTopics.Wire(item, child ?? this._workItem);
            child?.EnsureInitialized();
        }

        /// <summary>The object stored under the id, or null.</summary>
        public T Get(string id) => this._entries.FirstOrDefault(e => e.Key == id).Value;

        /// <summary>The object stored under the id as <typeparamref name="TType"/>, or null.</summary>
        public TType Get<TType>(string id) where TType : T => (TType)this.Get(id);

        /// <summary>Whether an object is stored under the id.</summary>
        public bool Contains(string id) => this._entries.Any(e => e.Key == id);

        /// <summary>Whether the object is stored (same reference).</summary>
        public bool ContainsObject(T item) => this._entries.Any(e => ReferenceEquals(e.Value, item));

        /// <summary>Removes the object (by reference, else by equality) and, unless the work item still holds it, unwires its events.</summary>
        public void Remove(T item)
        {
            int index = this._entries.FindIndex(e => ReferenceEquals(e.Value, item));
            index = index >= 0 ? index : this._entries.FindIndex(e => Equals(e.Value, item));
            if (index >= 0)
            {
                T removed = this._entries[index].Value;
                this._entries.RemoveAt(index);
                if (!this._workItem.Holds(removed))
                {
                    this._workItem.EventTopics.Unwire(removed);
                }
            }
        }

        /// <summary>The stored objects that are <typeparamref name="TType"/>.</summary>
        public ICollection<TType> FindByType<TType>() => this._entries.Select(e => (object)e.Value).OfType<TType>().ToList();

        /// <summary>Enumerates (a copy of) the stored objects in the order they were added.</summary>
        public IEnumerator<T> GetEnumerator() => this._entries.Select(e => e.Value).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private T AddNew(Type type, string id)
        {
            T item = (T)ObjectFactory.Build(type, this._workItem);
            this.Add(item, id);
            return item;
        }

        #endregion
    }
}
