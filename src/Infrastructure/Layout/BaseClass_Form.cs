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
                this.lblHeader.Text = this._headerText;
                this.lblHeader.Visible = this._headerText.Length > 0;
            }
        }

        /// <summary>Name of the screen's security unit (e.g. "FD Food Benefits").</summary>
        [DefaultValue("")]
        public string ViewName
        {
            get { return this._viewName; }
            set { this._viewName = value ?? string.Empty; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the view's rights; derived views read their units' access and call this last.
        /// </summary>
        protected virtual void SetSecurity()
        {
        }

        #endregion
    }
}
