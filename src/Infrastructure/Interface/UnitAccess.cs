using System;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// The user's rights on a named unit.
    /// </summary>
    [Serializable]
    public class UnitAccess : IUnitAccess
    {
        #region Properties

        /// <summary>
        /// The unit's name.
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Whether the user may add records.
        /// </summary>
        public bool CanAdd { get; set; }

        /// <summary>
        /// Whether the user may change records.
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// Whether the user may delete records.
        /// </summary>
        public bool CanDelete { get; set; }

        /// <summary>
        /// Whether the user may run the unit's action.
        /// </summary>
        public bool CanExecute { get; set; }

        #endregion
    }
}
