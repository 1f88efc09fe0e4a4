using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TALMEBEX.Infrastructure.Interface.BusinessEntities
{
    /// <summary>
    /// Base of the business entities: new and changed flags, and the values as they were loaded.
    /// </summary>
    [Serializable]
    public class cWICBusinessObject
    {
        #region Fields

        private Dictionary<string, object> _originalValues = new Dictionary<string, object>();

        #endregion

        #region Properties

        /// <summary>
        /// True for a record that has not been saved yet.
        /// </summary>
        public bool isNew { get; set; }

        /// <summary>
        /// True for a saved record that has been changed since it was loaded.
        /// </summary>
        public bool isChanged { get; set; }

        /// <summary>
        /// The values as loaded, by property name, for later change checks.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> OriginalValues
        {
            get { return this._originalValues; }
        }

        #endregion
    }
}
