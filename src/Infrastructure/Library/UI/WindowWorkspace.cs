using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace TALMEBEX.Infrastructure.Library.UI
{
    /// <summary>
    /// The shell's window workspace ("ModalWindows"): shows each popup in its own dialog.
    /// CanClose says whether the clerk may close a dialog with its close box (X); while it is
    /// false the dialog closes only from code (the popup's own buttons). Popups that may be
    /// dismissed set it to true when they open.
    /// </summary>
    public class WindowWorkspace : Microsoft.Practices.CompositeUI.WinForms.WindowWorkspace
    {
        private bool _canClose = true;

        public WindowWorkspace()
        {
        }

        public WindowWorkspace(IWin32Window owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Whether the clerk may close the dialogs with their close box.
        /// </summary>
        public bool CanClose
        {
            get { return this._canClose; }
            set { this._canClose = value; }
        }

        /// <summary>
        /// Refuses a close by the clerk while CanClose is false.
        /// </summary>
        protected override void OnSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            if (!this._canClose)
            {
                e.Cancel = true;
                return;
            }

            base.OnSmartPartClosing(e);
        }
    }
}
