namespace TALMEBEX.FoodBenefitsEBT
{
	using Microsoft.VisualBasic.CompilerServices;
	using System.Diagnostics;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public partial class CardContentsXML
	{
		private System.ComponentModel.Container components;

		internal DataGridViewTextBoxColumn RecordCdDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn DetailDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn FormattedInsertDtDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn InsertDtDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn DispositionDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn BatchProcessDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn IDDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn BatchCdDataGridViewTextBoxColumn;

		internal DataGridViewImageColumn SortOrderDataGridViewImageColumn;

		internal DataGridViewTextBoxColumn GroupIdDataGridViewTextBoxColumn;

		internal DataGridViewCheckBoxColumn IsNewDataGridViewCheckBoxColumn;

		internal DataGridViewCheckBoxColumn IsChangedDataGridViewCheckBoxColumn;

		internal DataGridViewCheckBoxColumn AreDefaultsChangedDataGridViewCheckBoxColumn;

		internal DataGridViewTextBoxColumn OriginalValuesDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn DefaultValuesDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn LocalModifiedDtDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn LocalInsertDtDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn ModifiedUserNameDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn ModifiedDateDataGridViewTextBoxColumn;

		internal DataGridViewTextBoxColumn LocalModifiedDateDataGridViewTextBoxColumn;

		internal HelpProvider hpHelp;

		internal RichTextBox CardXMLValue;

		internal Button btnClose;

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.hpHelp = new HelpProvider();
			this.CardXMLValue = new RichTextBox();
			this.btnClose = new Button();

			this.btnClose.Click += btnClose_Click;

			this.SuspendLayout();

			
			this.lblModifiedUser.Location = new System.Drawing.Point(-322, 418);
			this.lblModifiedUser.Size = new System.Drawing.Size(97, 13);
			this.lblModifiedUser.UseMnemonic = false;
			this.lblModifiedDate.Location = new System.Drawing.Point(-75, 418);
			this.lblModifiedDate.Size = new System.Drawing.Size(71, 13);
			this.lblModifiedDate.UseMnemonic = false;

			this.hpHelp.HelpNamespace = "TALMEBEX_Help.chm";

			this.CardXMLValue.Location = new Point(12, 3);
			this.CardXMLValue.Name = "CardXMLValue";
			this.CardXMLValue.Size = new Size(328, 384);
			this.CardXMLValue.TabIndex = 7;
			this.CardXMLValue.Text = "";

			this.btnClose.Location = new Point(128, 403);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 464);

			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.CardXMLValue);

			this.FormBorderStyle = FormBorderStyle.None;
			Name = "CardContentsXML";
			this.hpHelp.SetShowHelp(this, true);
			this.Controls.SetChildIndex(this.lblModifiedUser, 0);
			this.Controls.SetChildIndex(this.lblModifiedDate, 0);
			this.Controls.SetChildIndex(this.CardXMLValue, 0);
			this.Controls.SetChildIndex(this.btnClose, 0);

			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
