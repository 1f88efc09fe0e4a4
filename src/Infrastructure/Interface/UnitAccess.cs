using System;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Plain holder of the rights of one security unit.
    /// </summary>
    [Serializable]
    public class UnitAccess : IUnitAccess
    {
        /// <summary>
        /// Creates an access that grants nothing.
        /// </summary>
        public UnitAccess()
        {
        }

        /// <summary>
        /// Creates an access with the given rights.
        /// </summary>
        public UnitAccess(string unitName, bool canView, bool canAdd, bool canEdit, bool canDelete, bool canExecute)
        {
            this.UnitName = unitName;
            this.CanView = canView;
            this.CanAdd = canAdd;
            this.CanEdit = canEdit;
            this.CanDelete = canDelete;
            this.CanExecute = canExecute;
        }

        /// <summary>
        /// An access that grants every right on the unit.
        /// </summary>
        public static UnitAccess FullAccess(string unitName)
        {
            return new UnitAccess(unitName, true, true, true, true, true);
        }

        /// <summary>
        /// An access that grants no right on the unit.
        /// </summary>
        public static UnitAccess NoAccess(string unitName)
        {
            return new UnitAccess(unitName, false, false, false, false, false);
        }

        public string UnitName { get; set; }
        public bool CanView { get; set; }
        public bool CanAdd { get; set; }
        public bool CanEdit { get; set; }
        public bool CanDelete { get; set; }
        public bool CanExecute { get; set; }
    }
}
