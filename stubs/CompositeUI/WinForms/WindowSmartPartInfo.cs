// Stand-in for the Composite UI Application Block (CAB): how a window workspace shows a smart part.
using System.Drawing;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>How a <see cref="WindowWorkspace"/> shows a smart part: the window's title, size, position and buttons.</summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        /// <summary>Whether the window is shown as a modal dialog.</summary>
        public bool Modal { get; set; }

        /// <summary>The client height; 0 keeps the smart part's height.</summary>
        public int Height { get; set; }

        /// <summary>The client width; 0 keeps the smart part's width.</summary>
        public int Width { get; set; }

        /// <summary>The window's location; empty centres the window.</summary>
        public Point Location { get; set; }

        /// <summary>The window's icon; null keeps the default.</summary>
        public Icon Icon { get; set; }

        /// <summary>Whether the window has a control box (default true).</summary>
        public bool ControlBox { get; set; } = true;

        /// <summary>Whether the window has a maximize box (default false).</summary>
        public bool MaximizeBox { get; set; }

        /// <summary>Whether the window has a minimize box (default false).</summary>
        public bool MinimizeBox { get; set; }
    }
}
