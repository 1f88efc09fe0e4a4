// Stand-in for the Composite UI Application Block (CAB): a title and description for a smart part.
namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>A title and description for a smart part.</summary>
    public class SmartPartInfo : ISmartPartInfo
    {
        /// <summary>The title shown for the smart part.</summary>
        public string Title { get; set; }

        /// <summary>A description of the smart part.</summary>
        public string Description { get; set; }
    }
}
