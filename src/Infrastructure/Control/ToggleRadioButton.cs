using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Radio button of the WIC screens: when CanBeNull, clicking it while checked clears it, so
    /// a group can be left with no choice. ChildControl (e.g. the reason combo of an "Override"
    /// choice) is enabled only while the button is checked. ReadOnly ignores the clerk's clicks.
    /// </summary>
    public class ToggleRadioButton : RadioButton
    {
        #region Fields

        private bool _canBeNull;
        private System.Windows.Forms.Control _childControl;
        private bool _readOnly;
        private bool _wasCheckedOnMouseDown;

        #endregion

        #region Properties

        /// <summary>Whether a click on the checked button clears it.</summary>
        [DefaultValue(false)]
        public bool CanBeNull
        {
            get { return this._canBeNull; }
            set { this._canBeNull = value; }
        }

        /// <summary>The control enabled only while this button is checked.</summary>
        [DefaultValue(null)]
        public System.Windows.Forms.Control ChildControl
        {
            get { return this._childControl; }
            set
            {
                this._childControl = value;
                this.UpdateChildControl();
            }
        }

        /// <summary>Name of the data field the button stands for.</summary>
        [DefaultValue(null)]
        public string ControlName { get; set; }

        /// <summary>Whether the clerk's clicks are ignored.</summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this._readOnly; }
            set
            {
                this._readOnly = value;
                this.AutoCheck = !value;
            }
        }

        /// <summary>True while a click is being turned into a toggle (check or clear).</summary>
        [DefaultValue(false)]
        public bool Toggling { get; set; }

        /// <summary>True while the check change raised by a toggle is still being handled.</summary>
        [DefaultValue(false)]
        public bool StillToggling { get; set; }

        /// <summary>
        /// The choice: true when checked, false when cleared; null (no choice yet) clears it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool? Selected
        {
            get { return this.Checked; }
            set { this.Checked = value == true; }
        }

        #endregion

        #region Behaviour

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this._wasCheckedOnMouseDown = this.Checked;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (this._readOnly)
            {
                return;
            }

            if (this._canBeNull && this._wasCheckedOnMouseDown && this.Checked)
            {
                // A click on the checked button clears it; the base click must not check it again.
                this._wasCheckedOnMouseDown = false;
                bool autoCheck = this.AutoCheck;
                this.Toggling = true;
                this.StillToggling = true;
                try
                {
                    this.AutoCheck = false;
                    this.Checked = false;
                    base.OnClick(e);
                }
                finally
                {
                    this.AutoCheck = autoCheck;
                    this.StillToggling = false;
                    this.Toggling = false;
                }

                return;
            }

            this._wasCheckedOnMouseDown = false;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            this.UpdateChildControl();
            base.OnCheckedChanged(e);
        }

        private void UpdateChildControl()
        {
            if (this._childControl != null)
            {
                this._childControl.Enabled = this.Checked && !this._readOnly;
            }
        }

        #endregion
    }
}
