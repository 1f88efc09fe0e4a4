namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// What the signed-in user may do on a unit (a screen or a control).
    /// </summary>
    public interface IUnitAccess
    {
        /// <summary>
        /// Whether the user may add records.
        /// </summary>
        bool CanAdd { get; }

        /// <summary>
        /// Whether the user may change records.
        /// </summary>
        bool CanEdit { get; }

        /// <summary>
        /// Whether the user may delete records.
        /// </summary>
        bool CanDelete { get; }

        /// <summary>
        /// Whether the user may run the unit's action.
        /// </summary>
        bool CanExecute { get; }
    }
}
