using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace TALMEBEX.Infrastructure.Interface.BusinessEntities
{
    /// <summary>
    /// List of business entities held on the client.
    /// </summary>
    [Serializable]
    public class ClientList<T> : List<T>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public ClientList()
        {
        }

        /// <summary>
        /// Creates a list holding the given items; a null source gives an empty list.
        /// </summary>
        public ClientList(IEnumerable<T> items)
        {
            if (items != null)
            {
                this.AddRange(items);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds to results every item whose properties, named by the keys of whereParameters, all
        /// hold the given values (compared as trimmed text, ignoring case).
        /// </summary>
        public void FindIntheList(Hashtable whereParameters, ClientList<T> results)
        {
            foreach (T item in this)
            {
                if (this.Matches(item, whereParameters))
                {
                    results.Add(item);
                }
            }
        }

        /// <summary>
        /// Sets result to the first item that matches whereParameters as FindIntheList does, or to
        /// the default (null) when none matches.
        /// </summary>
        public void FindFirstInTheList(Hashtable whereParameters, ref T result)
        {
            result = this.Find(item => this.Matches(item, whereParameters));
        }

        private bool Matches(T item, Hashtable whereParameters)
        {
            if (item == null)
            {
                return false;
            }

            foreach (DictionaryEntry condition in whereParameters)
            {
                PropertyInfo property = item.GetType().GetProperty(Convert.ToString(condition.Key));
                if (property == null ||
                    !string.Equals(Convert.ToString(property.GetValue(item, null)).Trim(), Convert.ToString(condition.Value).Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
