// Stand-in for the Composite UI Application Block (CAB): arguments of a workspace event about a smart part.
using System;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Arguments of a workspace event about a smart part.</summary>
    public class WorkspaceEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for the smart part.</summary>
        public WorkspaceEventArgs(object smartPart)
        {
            this.SmartPart = smartPart;
        }

        /// <summary>The smart part concerned.</summary>
        public object SmartPart { get; }
    }
}
