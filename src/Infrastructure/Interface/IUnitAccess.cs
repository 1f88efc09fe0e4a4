namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// What the signed-in user may do on one security unit (a screen, a button, an option),
    /// as the permission server answers it.
    /// </summary>
    public interface IUnitAccess
    {
        /// <summary>Name of the security unit.</summary>
        string UnitName { get; }

        /// <summary>True when the user may see the unit.</summary>
        bool CanView { get; }

        /// <summary>True when the user may add records on the unit.</summary>
        bool CanAdd { get; }

        /// <summary>True when the user may change records on the unit.</summary>
        bool CanEdit { get; }

        /// <summary>True when the user may delete records on the unit.</summary>
        bool CanDelete { get; }

        /// <summary>True when the user may run the unit (a button, an action).</summary>
        bool CanExecute { get; }
    }
}
