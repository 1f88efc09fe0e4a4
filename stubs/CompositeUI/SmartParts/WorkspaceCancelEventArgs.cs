// Stand-in for the Composite UI Application Block (CAB): arguments of a cancellable workspace event about a smart part.
using System.ComponentModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Arguments of a cancellable workspace event (such as closing) about a smart part.</summary>
    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        /// <summary>Creates the arguments for the smart part.</summary>
        public WorkspaceCancelEventArgs(object smartPart)
        {
            this.SmartPart = smartPart;
        }

        /// <summary>The smart part concerned.</summary>
        public object SmartPart { get; }
    }
}
