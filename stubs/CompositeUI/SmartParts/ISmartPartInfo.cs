// Stand-in for the Composite UI Application Block (CAB): how a workspace presents a smart part.
namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>How a workspace presents a smart part.</summary>
    public interface ISmartPartInfo
    {
        /// <summary>The title shown for the smart part.</summary>
        string Title { get; set; }

        /// <summary>A description of the smart part.</summary>
        string Description { get; set; }
    }
}
