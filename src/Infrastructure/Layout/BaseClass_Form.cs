using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Layout
{
    /// <summary>
    /// Base of the WIC screens shown in the shell's main workspace (forms with TopLevel false).
    /// It shows the screen's header (HeaderText) across the top, the last change (date and user)
    /// at the bottom, and holds a focus keeper text box. Each screen reads the signed-in user's
    /// rights on its security unit (ViewName) in its SetSecurity override, into _canAdd, _canEdit
    /// and _canDelete, and then calls the base, which marks the header of a view-only screen.
    /// Shown is raised the first time the screen becomes visible, also when it is hosted in a
    /// workspace rather than shown as a window.
    /// </summary>
    public class BaseClass_Form : Form
    {
        #region Constants

        /// <summary>Added to the header of a screen the user may neither add to nor change.</summary>
        public const string ViewOnlySuffix = " (View Only)";

        #endregion

        #region Fields

        /// <summary>Whether the user may add records on this screen.</summary>
        protected bool _canAdd;

        /// <summary>Whether the user may change records on this screen.</summary>
        protected bool _canEdit;

        /// <summary>Whether the user may delete records on this screen.</summary>
        protected bool _canDelete;

        /// <summary>The header across the top of the screen.</summary>
        protected Label lblHeader;

        /// <summary>Date of the last change of the record shown.</summary>
        protected Label lblmodifiedDate;

        /// <summary>User who made the last change of the record shown.</summary>
        protected Label lblModifiedUser;

        /// <summary>Text box that takes the focus when no input should have it.</summary>
        protected TextBox txtFocus;

        private string _headerText = string.Empty;
        private string _viewName = string.Empty;
        private bool _securitySet;
        private bool _shownRaised;
        private bool _shownScheduled;

        #endregion

        #region Constructors

        public BaseClass_Form()
        {
            this.InitializeBaseComponent();
        }

        private void InitializeBaseComponent()
        {
            this.lblHeader = new Label();
            this.lblmodifiedDate = new Label();
            this.lblModifiedUser = new Label();
            this.txtFocus = new TextBox();
            this.SuspendLayout();

            this.lblHeader.AutoSize = false;
            this.lblHeader.Dock = DockStyle.Top;
            this.lblHeader.Height = 22;
            this.lblHeader.Font = new Font(this.Font.FontFamily, 10f, FontStyle.Bold);
            this.lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.UseMnemonic = false;

            this.lblmodifiedDate.AutoSize = true;
            this.lblmodifiedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblmodifiedDate.Name = "lblmodifiedDate";
            this.lblmodifiedDate.Text = string.Empty;

            this.lblModifiedUser.AutoSize = true;
            this.lblModifiedUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblModifiedUser.Name = "lblModifiedUser";
            this.lblModifiedUser.Text = string.Empty;

            // The focus keeper is kept out of sight: it only takes the focus.
            this.txtFocus.Name = "txtFocus";
            this.txtFocus.Size = new Size(0, 0);
            this.txtFocus.Location = new Point(-10, -10);
            this.txtFocus.TabStop = false;

            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.lblmodifiedDate);
            this.Controls.Add(this.lblModifiedUser);
            this.Controls.Add(this.txtFocus);
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>The screen's title shown across its top.</summary>
        [DefaultValue("")]
        public string HeaderText
        {
            get { return this._headerText; }
            set
            {
                this._headerText = value ?? string.Empty;
                this.UpdateHeader();
            }
        }

        /// <summary>Name of the screen's security unit (e.g. "FD Food Benefits").</summary>
        [DefaultValue("")]
        public string ViewName
        {
            get { return this._viewName; }
            set { this._viewName = value ?? string.Empty; }
        }

        /// <summary>Whether the user may add records on this screen.</summary>
        [Browsable(false)]
        public bool CanAdd
        {
            get { return this._canAdd; }
        }

        /// <summary>Whether the user may change records on this screen.</summary>
        [Browsable(false)]
        public bool CanEdit
        {
            get { return this._canEdit; }
        }

        /// <summary>Whether the user may delete records on this screen.</summary>
        [Browsable(false)]
        public bool CanDelete
        {
            get { return this._canDelete; }
        }

        /// <summary>True when the user may neither add nor change records on this screen.</summary>
        [Browsable(false)]
        public bool IsViewOnly
        {
            get { return this._securitySet && !this._canAdd && !this._canEdit; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies the user's rights: screens read them into _canAdd, _canEdit and _canDelete
        /// and then call the base, which marks the header of a view-only screen.
        /// </summary>
        protected virtual void SetSecurity()
        {
            this._securitySet = true;
            this.UpdateHeader();
        }

        /// <summary>
        /// Shows the last change of the record shown (an empty user or no date shows nothing).
        /// </summary>
        public void SetModifiedInfo(DateTime? modifiedDate, string modifiedUser)
        {
            this.lblmodifiedDate.Text = modifiedDate.HasValue ? "Modified: " + modifiedDate.Value.ToString("g") : string.Empty;
            this.lblModifiedUser.Text = string.IsNullOrEmpty(modifiedUser) ? string.Empty : "By: " + modifiedUser;
            this.PlaceModifiedLabels();
        }

        private void UpdateHeader()
        {
            this.lblHeader.Text = this.IsViewOnly ? this._headerText.TrimEnd() + ViewOnlySuffix : this._headerText;
            this.lblHeader.Visible = this._headerText.Length > 0;
        }

        private void PlaceModifiedLabels()
        {
            int bottom = this.ClientSize.Height - 4;
            this.lblModifiedUser.Location = new Point(Math.Max(0, this.ClientSize.Width - this.lblModifiedUser.Width - 8), bottom - this.lblModifiedUser.Height);
            this.lblmodifiedDate.Location = new Point(Math.Max(0, this.lblModifiedUser.Left - this.lblmodifiedDate.Width - 12), bottom - this.lblmodifiedDate.Height);
        }

        protected override void OnLoad(EventArgs e)
        {
            this.PlaceModifiedLabels();
            base.OnLoad(e);
        }

        /// <summary>
        /// A screen hosted in a workspace (TopLevel false) is not shown as a window, so Shown is
        /// raised here, once, after it first becomes visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && !this.TopLevel && !this._shownRaised && !this._shownScheduled && this.IsHandleCreated && !this.IsDisposed)
            {
                this._shownScheduled = true;
                this.BeginInvoke(new MethodInvoker(delegate
                {
                    // Mono raises Shown itself for a hosted form; it is raised here only where the
                    // toolkit did not.
                    if (!this.IsDisposed && !this._shownRaised)
                    {
                        this.OnShown(EventArgs.Empty);
                    }
                }));
            }
        }

        protected override void OnShown(EventArgs e)
        {
            this._shownRaised = true;
            base.OnShown(e);
        }

        #endregion
    }
}
