namespace TALMEBEX.FoodBenefitsEBT
{
    using System;
    using Microsoft.VisualBasic.CompilerServices;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;
    using Microsoft.Practices.ObjectBuilder;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using TALMEBEX.Infrastructure.Layout;
    using TALMEBEX.Infrastructure.Control;
    using TALMEBEX.FoodRuleController.Interface;
    using TALMEBEX.Infrastructure.Interface;
    using TALMEBEX.ClinicServicesDataModule.Interface;
    using TALMEBEX.Infrastructure.Interface.BusinessEntities;
    using System.Drawing.Printing;
    
    
    [DesignerGenerated()]
    [SmartPart()]
    public partial class AuditTrailView : BaseClass_Form, IAuditTrialView
    {
        
        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        
        //Required by the Windows Form Designer
        private System.ComponentModel.Container components;
        
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PrintDocument1 = new System.Drawing.Printing.PrintDocument();
            this.PrintDocument1.PrintController = new TALMEBEX.Infrastructure.Library.UI.PagePrintController();
            this.PrintDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.PrintDocument1_BeginPrint);
            this.PrintDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this._printDocument_PrintPage);
            this.PrintDocument1.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this._printDocument_QueryPageSettings);
            this.extBase = new TALMEBEX.Infrastructure.Control.WICExtender(this.components);
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.cmdPrintBalance = new System.Windows.Forms.Button();
            this.cmdPrintBalance.Click += new System.EventHandler(cmdPrintBalance_Click);
            this.gbPrint = new System.Windows.Forms.GroupBox();
            this.cboIssuanceDtRange = new TALMEBEX.Infrastructure.Control.WICComboBox();
            this.cboEconomicUnit = new TALMEBEX.Infrastructure.Control.WICComboBox();
            this.cboEconomicUnit.SelectedIndexChanged += new System.EventHandler(this.cboEconomicUnit_SelectedIndexChanged);
            this.chkIncludeArchive = new System.Windows.Forms.CheckBox();
            this.chkIncludeArchive.CheckedChanged += new System.EventHandler(this.chkIncludeArchive_CheckedChanged);
            this.treAudit = new TALMEBEX.Infrastructure.Control.WICTreeView();
            this.treAudit.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treAudit_AfterSelect);
            this.hlpHelp = new System.Windows.Forms.HelpProvider();
            this.btnCancelOffline = new System.Windows.Forms.Button();
            this.btnCancelOffline.Click += new System.EventHandler(this.btnCancelOffline_Click);
            this.gbPrint.SuspendLayout();
            this.SuspendLayout();
            //
            //lblmodifiedDate
            //
            this.extBase.SetNeverResize(this.lblmodifiedDate, false);
            this.extBase.SetRequired(this.lblmodifiedDate, false);
            this.lblmodifiedDate.TabIndex = 9;
            this.lblmodifiedDate.UseMnemonic = false;
            //
            //lblModifiedUser
            //
            this.extBase.SetNeverResize(this.lblModifiedUser, false);
            this.extBase.SetRequired(this.lblModifiedUser, false);
            this.lblModifiedUser.TabIndex = 9;
            this.lblModifiedUser.UseMnemonic = false;
            //
            //txtFocus
            //
            this.extBase.SetCanBeNegative(this.txtFocus, false);
            this.extBase.SetIntegerLength(this.txtFocus, Convert.ToByte(0));
            this.txtFocus.TabIndex = 10;
            this.extBase.SetValueType(this.txtFocus, TALMEBEX.Infrastructure.Control.AcceptedType.Text);
            //
            //Label1
            //
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(398, 55);
            this.Label1.Name = "Label1";
            this.extBase.SetNeverResize(this.Label1, false);
            this.extBase.SetRequired(this.Label1, false);
            this.Label1.Size = new System.Drawing.Size(73, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "Economic Unit";
            this.Label1.UseMnemonic = false;
            //
            //Label2
            //
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(25, 47);
            this.Label2.Name = "Label2";
            this.extBase.SetNeverResize(this.Label2, false);
            this.extBase.SetRequired(this.Label2, false);
            this.Label2.Size = new System.Drawing.Size(50, 13);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "Issuance";
            this.Label2.UseMnemonic = false;
            //
            //cmdPrintBalance
            //
            this.cmdPrintBalance.Location = new System.Drawing.Point(81, 15);
            this.cmdPrintBalance.Name = "cmdPrintBalance";
            this.cmdPrintBalance.Size = new System.Drawing.Size(115, 23);
            this.cmdPrintBalance.TabIndex = 2;
            this.cmdPrintBalance.Text = "&Print Balance";
            this.cmdPrintBalance.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPrintBalance.UseVisualStyleBackColor = true;
            //
            //gbPrint
            //
            this.gbPrint.Controls.Add(this.Label2);
            this.gbPrint.Controls.Add(this.cboIssuanceDtRange);
            this.gbPrint.Controls.Add(this.cmdPrintBalance);
            this.gbPrint.Location = new System.Drawing.Point(12, 28);
            this.gbPrint.Name = "gbPrint";
            this.gbPrint.Size = new System.Drawing.Size(380, 71);
            this.gbPrint.TabIndex = 0;
            this.gbPrint.TabStop = false;
            this.gbPrint.Text = "Print";
            //
            //cboIssuanceDtRange
            //
            this.cboIssuanceDtRange.AllowNull = false;
            this.cboIssuanceDtRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIssuanceDtRange.FormattingEnabled = true;
            this.cboIssuanceDtRange.Location = new System.Drawing.Point(81, 44);
            this.cboIssuanceDtRange.MyActiveList = null;
            this.cboIssuanceDtRange.MyList = null;
            this.cboIssuanceDtRange.Name = "cboIssuanceDtRange";
            this.cboIssuanceDtRange.ReadOnly = false;
            this.cboIssuanceDtRange.Size = new System.Drawing.Size(166, 21);
            this.cboIssuanceDtRange.TabIndex = 1;
            this.cboIssuanceDtRange.Type = TALMEBEX.Infrastructure.Control.AcceptedType.Text;
            //
            //cboEconomicUnit
            //
            this.cboEconomicUnit.AllowNull = false;
            this.cboEconomicUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEconomicUnit.FormattingEnabled = true;
            this.cboEconomicUnit.Location = new System.Drawing.Point(472, 52);
            this.cboEconomicUnit.MyActiveList = null;
            this.cboEconomicUnit.MyList = null;
            this.cboEconomicUnit.Name = "cboEconomicUnit";
            this.cboEconomicUnit.ReadOnly = false;
            this.cboEconomicUnit.Size = new System.Drawing.Size(210, 21);
            this.cboEconomicUnit.TabIndex = 2;
            this.cboEconomicUnit.Type = TALMEBEX.Infrastructure.Control.AcceptedType.Text;
            //
            //chkIncludeArchive
            //
            this.chkIncludeArchive.AutoSize = true;
            this.chkIncludeArchive.Location = new System.Drawing.Point(688, 55);
            this.chkIncludeArchive.Name = "chkIncludeArchive";
            this.chkIncludeArchive.Size = new System.Drawing.Size(100, 17);
            this.chkIncludeArchive.TabIndex = 3;
            this.chkIncludeArchive.Text = "Include Archive";
            this.chkIncludeArchive.UseVisualStyleBackColor = true;
            //
            //treAudit
            //
            this.treAudit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.treAudit.DataMember = "";
            this.treAudit.DataSource = null;
            this.treAudit.DisplayMember = "";
            this.treAudit.Location = new System.Drawing.Point(13, 105);
            this.treAudit.Name = "treAudit";
            this.treAudit.ReadOnly = false;
            this.treAudit.Size = new System.Drawing.Size(775, 352);
            this.treAudit.TabIndex = 5;
            this.treAudit.ValueMember = "";
            //
            //HelpProvider
            //
            this.hlpHelp.HelpNamespace = "TALMEBEX_Help.chm";
            //
            //btnCancelOffline
            //
            this.btnCancelOffline.Location = new System.Drawing.Point(653, 78);
            this.btnCancelOffline.Name = "btnCancelOffline";
            this.btnCancelOffline.Size = new System.Drawing.Size(90, 23);
            this.btnCancelOffline.TabIndex = 4;
            this.btnCancelOffline.Text = "&Cancel Remote";
            this.btnCancelOffline.UseVisualStyleBackColor = true;
            //
            //AuditTrailView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.gbPrint);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.cboEconomicUnit);
            this.Controls.Add(this.btnCancelOffline);
            this.Controls.Add(this.chkIncludeArchive);
            this.Controls.Add(this.treAudit);
            this.HeaderText = "Audit Trail ";
            this.hlpHelp.SetHelpKeyword(this, "/Clinic_Services_Panels/Clinic_Services_Food_Benefits_(EBT)_Panels/Audit_Trail_" + "(EBT)_Panel.htm");
            this.hlpHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "AuditTrailView";
            this.hlpHelp.SetShowHelp(this, true);
            this.Text = "AuditTrailView";
            this.Controls.SetChildIndex(this.treAudit, 0);
            this.Controls.SetChildIndex(this.chkIncludeArchive, 0);
            this.Controls.SetChildIndex(this.btnCancelOffline, 0);
            this.Controls.SetChildIndex(this.cboEconomicUnit, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.gbPrint, 0);
            this.Controls.SetChildIndex(this.lblmodifiedDate, 0);
            this.Controls.SetChildIndex(this.lblModifiedUser, 0);
            this.Controls.SetChildIndex(this.txtFocus, 0);
            this.gbPrint.ResumeLayout(false);
            this.gbPrint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        internal WICExtender extBase;
        internal Button cmdPrintBalance;
        internal PrintDocument PrintDocument1;
        internal Label Label1;
        internal GroupBox gbPrint;
        internal Label Label2;
        internal WICComboBox cboIssuanceDtRange;
        internal WICComboBox cboEconomicUnit;
        internal CheckBox chkIncludeArchive;
        internal WICTreeView treAudit;
        
        internal HelpProvider hlpHelp;

        internal Button btnCancelOffline;
    }
}
