using System.Drawing;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Panel whose background is transparent: the parent shows through around the controls it
    /// holds (used to stack generated grids over a screen's background).
    /// </summary>
    public class WICTransparentPanel : Panel
    {
        public WICTransparentPanel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.Transparent;
        }
    }
}
