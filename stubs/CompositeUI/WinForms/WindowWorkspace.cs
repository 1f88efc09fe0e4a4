// Stand-in for the Composite UI Application Block (CAB): a workspace that shows each smart part in its own window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>A workspace that shows each smart part (a Control) in its own window, modal or not, as its <see cref="WindowSmartPartInfo"/> says.</summary>
    public class WindowWorkspace : IWorkspace
    {
        #region Fields

        private readonly HashSet<object> _closingByCode = new HashSet<object>();

        #endregion

        #region Constructors

        /// <summary>Creates a workspace whose windows have no owner.</summary>
        public WindowWorkspace()
        {
        }

        /// <summary>Creates a workspace whose windows are owned by the owner.</summary>
        public WindowWorkspace(IWin32Window owner)
        {
            this.Owner = owner;
        }

        #endregion

        #region Properties

        /// <summary>Raised when a smart part's window has been shown (its Shown event), or when a smart part is activated.</summary>
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>Raised when the user closes a smart part's window; setting Cancel keeps it open.</summary>
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        /// <summary>The smart part whose window was shown or activated last; null when none.</summary>
        public object ActiveSmartPart { get; private set; }

        /// <summary>The smart parts whose windows are open.</summary>
        public ReadOnlyCollection<object> SmartParts => new ReadOnlyCollection<object>(this.Windows.Keys.ToList());

        /// <summary>The owner of the windows; may be null.</summary>
        protected IWin32Window Owner { get; }

        /// <summary>The open windows by smart part.</summary>
        protected Dictionary<object, Form> Windows { get; } = new Dictionary<object, Form>();

        #endregion

        #region Methods

        /// <summary>Shows the smart part in a new modeless window titled with its Text.</summary>
        public void Show(object smartPart) => this.Show(smartPart, null);

        /// <summary>Shows the smart part in a new window (a modal one returns when the window closes); a smart part already shown is activated.</summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            if (this.Windows.ContainsKey(smartPart))
            {
                this.Activate(smartPart);
                return;
            }

            WindowSmartPartInfo info = smartPartInfo as WindowSmartPartInfo ?? new WindowSmartPartInfo { Title = smartPartInfo?.Title, Description = smartPartInfo?.Description };
            this.OnShow((Control)smartPart, info);
        }

        /// <summary>Activates the smart part's window and raises SmartPartActivated.</summary>
        public void Activate(object smartPart)
        {
            if (this.Windows.TryGetValue(smartPart, out Form window))
            {
                window.Activate();
                this.ActiveSmartPart = smartPart;
                this.OnSmartPartActivated(new WorkspaceEventArgs(smartPart));
            }
        }

        /// <summary>Hides the smart part's window (a modal window then stops being shown).</summary>
        public void Hide(object smartPart)
        {
            if (this.Windows.TryGetValue(smartPart, out Form window))
            {
                window.Hide();
            }
        }

        /// <summary>Closes the smart part's window without raising SmartPartClosing; the smart part is not disposed.</summary>
        public void Close(object smartPart)
        {
            if (smartPart != null && this.Windows.ContainsKey(smartPart))
            {
                this.OnClose((Control)smartPart);
            }
        }

        /// <summary>Creates the window for the smart part, records it in <see cref="Windows"/> and shows it (with ShowDialog when modal).</summary>
        protected virtual void OnShow(Control smartPart, WindowSmartPartInfo smartPartInfo)
        {
            Form window = this.CreateWindow(smartPart, smartPartInfo);
            this.Windows.Add(smartPart, window);
            smartPart.Disposed += this.OnSmartPartDisposed;
            if (!smartPartInfo.Modal)
            {
                window.Show(this.Owner);
                return;
            }

            try
            {
                window.ShowDialog(this.Owner);
            }
            finally
            {
                this.OnWindowClosed(smartPart, window);
                window.Dispose();
            }
        }

        /// <summary>Closes the smart part's window.</summary>
        protected virtual void OnClose(Control smartPart)
        {
            if (this.Windows.TryGetValue(smartPart, out Form window))
            {
                this._closingByCode.Add(smartPart);
                try
                {
                    window.Close();
                }
                finally
                {
                    this._closingByCode.Remove(smartPart);
                }

                this.OnWindowClosed(smartPart, window);
            }
        }

        /// <summary>Raises <see cref="SmartPartActivated"/>.</summary>
        protected virtual void OnSmartPartActivated(WorkspaceEventArgs e) => this.SmartPartActivated?.Invoke(this, e);

        /// <summary>Raises <see cref="SmartPartClosing"/>.</summary>
        protected virtual void OnSmartPartClosing(WorkspaceCancelEventArgs e) => this.SmartPartClosing?.Invoke(this, e);

        private Form CreateWindow(Control smartPart, WindowSmartPartInfo info)
        {
            Size size = new Size(info.Width > 0 ? info.Width : smartPart.Width, info.Height > 0 ? info.Height : smartPart.Height);
            Form window = new Form
            {
                Text = string.IsNullOrEmpty(info.Title) ? smartPart.Text : info.Title,
                ControlBox = info.ControlBox,
                MaximizeBox = info.MaximizeBox,
                MinimizeBox = info.MinimizeBox,
                StartPosition = info.Location != Point.Empty ? FormStartPosition.Manual : this.Owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                Location = info.Location,
            };
            window.Icon = info.Icon ?? window.Icon;
            if (smartPart is Form smartForm)
            {
                smartForm.TopLevel = false;
                smartForm.FormBorderStyle = FormBorderStyle.None;
            }

            window.ClientSize = size;
            smartPart.Dock = DockStyle.Fill;
            window.Controls.Add(smartPart);
            // Made visible once the window loads, so a form smart part gets Load before Shown.
            window.Load += (sender, e) => smartPart.Visible = true;
            window.Shown += (sender, e) =>
            {
                this.ActiveSmartPart = smartPart;
                this.OnSmartPartActivated(new WorkspaceEventArgs(smartPart));
            };
            window.FormClosing += (sender, e) =>
            {
                WorkspaceCancelEventArgs closing = new WorkspaceCancelEventArgs(smartPart);
                if ((e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None) && !this._closingByCode.Contains(smartPart))
                {
                    this.OnSmartPartClosing(closing);
                    e.Cancel = closing.Cancel;
                }
            };
            window.FormClosed += (sender, e) => this.OnWindowClosed(smartPart, window);
            return window;
        }

        private void OnSmartPartDisposed(object sender, EventArgs e) => this.Close(sender);

        private void OnWindowClosed(Control smartPart, Form window)
        {
            if (this.Windows.TryGetValue(smartPart, out Form recorded) && recorded == window)
            {
                this.Windows.Remove(smartPart);
                smartPart.Disposed -= this.OnSmartPartDisposed;
                if (!smartPart.IsDisposed && window.Controls.Contains(smartPart))
                {
                    window.Controls.Remove(smartPart);
                }

                this.ActiveSmartPart = this.ActiveSmartPart == smartPart ? this.Windows.Keys.LastOrDefault() : this.ActiveSmartPart;
            }
        }

        #endregion
    }
}
