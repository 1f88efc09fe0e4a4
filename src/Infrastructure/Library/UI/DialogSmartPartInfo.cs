using Microsoft.Practices.CompositeUI.WinForms;

namespace TALMEBEX.Infrastructure.Library.UI
{
    /// <summary>
    /// How a popup is shown in a window workspace: as a modal dialog of fixed size, without
    /// minimize and maximize boxes; the caller sets the title.
    /// </summary>
    public class DialogSmartPartInfo : WindowSmartPartInfo
    {
        public DialogSmartPartInfo()
        {
            this.Modal = true;
            this.ControlBox = true;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
        }

        public DialogSmartPartInfo(string title)
            : this()
        {
            this.Title = title;
        }
    }
}
