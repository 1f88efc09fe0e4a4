// Stand-in for the Composite UI Application Block (CAB): a work item's named state values.
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Named values kept by a work item.</summary>
    public class State
    {
        #region Fields

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        #endregion

        #region Members

        /// <summary>Gets (null when absent) or sets the value stored under a key.</summary>
        public object this[string key]
        {
            get => this._values.TryGetValue(key, out object value) ? value : null;
            set => this._values[key] = value;
        }

        /// <summary>Whether a value is stored under the key.</summary>
        public bool Contains(string key) => this._values.ContainsKey(key);

        /// <summary>Removes the value stored under the key, if any.</summary>
        public void Remove(string key) => this._values.Remove(key);

        #endregion
    }
}
