// Stand-in for the Composite UI Application Block (CAB): which subscribers a publication reaches.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Which subscribers a publication reaches.</summary>
    public enum PublicationScope
    {
        /// <summary>Every subscriber under the root work item.</summary>
        Global,
        /// <summary>Subscribers in the publisher's work item only.</summary>
        WorkItem,
        /// <summary>Subscribers in the publisher's work item and its descendants.</summary>
        Descendants
    }
}
