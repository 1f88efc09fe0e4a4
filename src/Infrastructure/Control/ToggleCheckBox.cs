using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Check box of the WIC screens: Selected is the clerk's answer (null while unanswered when
    /// AllowNull), ChildControl (e.g. the reason combo of "Mailed") is enabled while the box is
    /// checked, or while it is clear when Reverse; ForceDisable keeps the child disabled whatever
    /// the box. ReadOnly (IsReadOnly) ignores the clerk's clicks.
    /// </summary>
    public class ToggleCheckBox : CheckBox
    {
        #region Fields

        private bool? _selected;
        private bool _allowNull = true;
        private System.Windows.Forms.Control _childControl;
        private bool _reverse;
        private bool _forceDisable;
        private bool _readOnly;
        private bool _settingSelected;

        #endregion

        #region Properties

        /// <summary>Whether the box is the screen's active (current) input.</summary>
        [DefaultValue(false)]
        public bool ActiveControl { get; set; }

        /// <summary>Whether the answer may be left unanswered (Selected null).</summary>
        [DefaultValue(true)]
        public bool AllowNull
        {
            get { return this._allowNull; }
            set { this._allowNull = value; }
        }

        /// <summary>The control enabled while the box is checked (clear when Reverse).</summary>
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

        /// <summary>Name of the data field the box stands for.</summary>
        [DefaultValue(null)]
        public string ControlName { get; set; }

        /// <summary>Keeps ChildControl disabled whatever the box.</summary>
        [DefaultValue(false)]
        public bool ForceDisable
        {
            get { return this._forceDisable; }
            set
            {
                this._forceDisable = value;
                this.UpdateChildControl();
            }
        }

        /// <summary>Enables ChildControl while the box is clear instead of checked.</summary>
        [DefaultValue(false)]
        public bool Reverse
        {
            get { return this._reverse; }
            set
            {
                this._reverse = value;
                this.UpdateChildControl();
            }
        }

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

        /// <summary>Same as ReadOnly.</summary>
        [DefaultValue(false)]
        public bool IsReadOnly
        {
            get { return this.ReadOnly; }
            set { this.ReadOnly = value; }
        }

        /// <summary>
        /// The clerk's answer: true checked, false clear, null unanswered (shown clear).
        /// Setting null when AllowNull is false gives false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool? Selected
        {
            get { return this._selected; }
            set
            {
                this._selected = value.HasValue || this._allowNull ? value : false;
                this._settingSelected = true;
                try
                {
                    this.Checked = this._selected == true;
                }
                finally
                {
                    this._settingSelected = false;
                }

                this.UpdateChildControl();
            }
        }

        #endregion

        #region Behaviour

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (!this._settingSelected)
            {
                this._selected = this.Checked;
            }

            this.UpdateChildControl();
            base.OnCheckedChanged(e);
        }

        private void UpdateChildControl()
        {
            if (this._childControl != null)
            {
                bool enable = this._reverse ? !this.Checked : this.Checked;
                this._childControl.Enabled = enable && !this._forceDisable && !this._readOnly;
            }
        }

        #endregion
    }
}
