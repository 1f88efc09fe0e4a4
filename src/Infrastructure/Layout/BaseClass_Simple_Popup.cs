using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Layout
{
    /// <summary>
    /// Base of the WIC popups: a borderless form (TopLevel false) that a window workspace shows
    /// inside a modal dialog titled from its smart part info. Shown is raised the first time the
    /// popup becomes visible inside its dialog.
    /// </summary>
    public class BaseClass_Simple_Popup : Form
    {
        /// <summary>Date of the last change of the record shown (hidden unless a popup shows it).</summary>
        protected Label lblModifiedDate;

        /// <summary>User who made the last change of the record shown.</summary>
        protected Label lblModifiedUser;

        /// <summary>
        /// Status line across the bottom of the popup: the error that blocks the popup's action,
        /// empty when there is none (see SetBaseStatus).
        /// </summary>
        protected Label lblBaseStatus;


        public BaseClass_Simple_Popup()
        {
            this.lblModifiedDate = new Label();
            this.lblModifiedUser = new Label();
            this.lblBaseStatus = new Label();
            this.SuspendLayout();

            this.lblModifiedDate.AutoSize = true;
            this.lblModifiedDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblModifiedDate.Name = "lblModifiedDate";
            this.lblModifiedDate.Text = string.Empty;

            this.lblModifiedUser.AutoSize = true;
            this.lblModifiedUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblModifiedUser.Name = "lblModifiedUser";
            this.lblModifiedUser.Text = string.Empty;

            this.lblBaseStatus.AutoSize = false;
            this.lblBaseStatus.Dock = DockStyle.Bottom;
            this.lblBaseStatus.Height = 18;
            this.lblBaseStatus.ForeColor = Color.Red;
            this.lblBaseStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.lblBaseStatus.Name = "lblBaseStatus";
            this.lblBaseStatus.Text = string.Empty;
            this.lblBaseStatus.UseMnemonic = false;

            this.Controls.Add(this.lblBaseStatus);
            this.Controls.Add(this.lblModifiedDate);
            this.Controls.Add(this.lblModifiedUser);

            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
