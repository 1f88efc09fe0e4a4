// Stand-in for the Composite UI Application Block (CAB): a panel that shows one smart part at a time, the others stacked behind.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>A panel that shows one smart part (a Control) at a time, filling it; the others stay hidden behind it.</summary>
    public class DeckWorkspace : Panel, IWorkspace
    {
        #region Fields

        private readonly List<Control> _smartParts = new List<Control>();

        #endregion

        #region Members

        /// <summary>Raised when a smart part is shown or activated.</summary>
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>Raised before a smart part is closed; setting Cancel keeps it.</summary>
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        /// <summary>The smart part in front; null when none.</summary>
        public object ActiveSmartPart { get; private set; }

        /// <summary>The smart parts in the deck, the one in front last.</summary>
        public ReadOnlyCollection<object> SmartParts => new ReadOnlyCollection<object>(this._smartParts.ToList<object>());

        /// <summary>Shows the smart part in front, filling the deck.</summary>
        public void Show(object smartPart) => this.Show(smartPart, null);

        /// <summary>Shows the smart part in front, filling the deck (a non-top-level Form loses its border); the info is not used.</summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control control = (Control)smartPart;
            if (!this._smartParts.Contains(control))
            {
                if (control is Form form && !form.TopLevel)
                {
                    form.FormBorderStyle = FormBorderStyle.None;
                }

                control.Dock = DockStyle.Fill;
                control.Disposed += this.OnSmartPartDisposed;
                this._smartParts.Add(control);
                this.Controls.Add(control);
            }

            this.Activate(control);
        }

        /// <summary>Brings a smart part of the deck to the front, hides the others and raises SmartPartActivated.</summary>
        public void Activate(object smartPart)
        {
            Control control = (Control)smartPart;
            if (this._smartParts.Remove(control))
            {
                this._smartParts.Add(control);
                this._smartParts.ForEach(other => other.Visible = other == control);
                control.BringToFront();
                this.ActiveSmartPart = control;
                this.OnSmartPartActivated(new WorkspaceEventArgs(control));
            }
        }

        /// <summary>Hides a smart part and brings the previous one to the front.</summary>
        public void Hide(object smartPart)
        {
            ((Control)smartPart).Visible = false;
            this.ActivatePrevious(smartPart);
        }

        /// <summary>Raises SmartPartClosing and, unless cancelled, removes the smart part (without disposing it) and brings the previous one to the front.</summary>
        public void Close(object smartPart)
        {
            WorkspaceCancelEventArgs closing = new WorkspaceCancelEventArgs(smartPart);
            if (this._smartParts.Contains(smartPart as Control))
            {
                this.OnSmartPartClosing(closing);
                if (!closing.Cancel)
                {
                    this.RemoveSmartPart((Control)smartPart);
                }
            }
        }

        /// <summary>Raises <see cref="SmartPartActivated"/>.</summary>
        protected virtual void OnSmartPartActivated(WorkspaceEventArgs e) => this.SmartPartActivated?.Invoke(this, e);

        /// <summary>Raises <see cref="SmartPartClosing"/>.</summary>
        protected virtual void OnSmartPartClosing(WorkspaceCancelEventArgs e) => this.SmartPartClosing?.Invoke(this, e);

        private void OnSmartPartDisposed(object sender, EventArgs e) => this.RemoveSmartPart((Control)sender);

        private void RemoveSmartPart(Control control)
        {
            control.Disposed -= this.OnSmartPartDisposed;
            this._smartParts.Remove(control);
            if (!this.IsDisposed && this.Controls.Contains(control))
            {
                this.Controls.Remove(control);
            }

            this.ActivatePrevious(control);
        }

        private void ActivatePrevious(object previous)
        {
            if (this.ActiveSmartPart == previous)
            {
                this.ActiveSmartPart = null;
                Control next = this._smartParts.LastOrDefault(c => c != previous);
                if (next != null)
                {
                    this.Activate(next);
                }
            }
        }

        #endregion
    }
}
