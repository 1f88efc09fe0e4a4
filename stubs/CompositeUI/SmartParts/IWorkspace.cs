// Stand-in for the Composite UI Application Block (CAB): a place where smart parts are shown.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>A place where smart parts are shown.</summary>
    public interface IWorkspace
    {
        /// <summary>Raised when a smart part is shown or activated.</summary>
        event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>Raised before a smart part is closed; setting Cancel keeps it open.</summary>
        event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        /// <summary>The smart part shown last or activated last; null when none.</summary>
        object ActiveSmartPart { get; }

        /// <summary>The smart parts shown in the workspace.</summary>
        ReadOnlyCollection<object> SmartParts { get; }

        /// <summary>Shows the smart part.</summary>
        void Show(object smartPart);

        /// <summary>Shows the smart part as the info says.</summary>
        void Show(object smartPart, ISmartPartInfo smartPartInfo);

        /// <summary>Brings a shown smart part to the front.</summary>
        void Activate(object smartPart);

        /// <summary>Hides a shown smart part without closing it.</summary>
        void Hide(object smartPart);

        /// <summary>Closes a shown smart part (it is not disposed).</summary>
        void Close(object smartPart);
    }
}
