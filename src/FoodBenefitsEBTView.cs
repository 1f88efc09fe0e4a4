namespace TALMEBEX.FoodBenefitsEBT
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Infrastructure.Control;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using TALMEBEX;
    using TALMEBEX.FoodBenefitsEBT;
    using TALMEBEX.Infrastructure;
    using TALMEBEX.Infrastructure.Control;
    using TALMEBEX.Infrastructure.Interface;
    using TALMEBEX.Infrastructure.Layout;
    using System.Collections.Generic;
    using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
    using TALMEBEX.Infrastructure.Interface.BusinessEntities;
    using System.Linq;
    using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
    using System.Drawing;
    using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;

    /// <summary>
    /// The Food Benefits (EBT) panel. It shows an economic unit's benefits as a tree, by issuance
    /// or by participant. It lets staff read the card, write or issue benefits, write remotely, or
    /// transfer benefits. Online and offline modes enable different buttons.
    /// SelectAvailableBenefits recomputes what is enabled.
    /// </summary>
    [DesignerGenerated]
    [SmartPart]
    public class FoodBenefitsEBTView : BaseClass_Form, IFoodBenefitsEBTView
    {
        // Fields
        internal WICExtender extBase;
        internal System.Windows.Forms.Button btnTransferBenefits;
        internal System.Windows.Forms.Button btnWriteToCard;
        internal WICFoodBenefitTreeview treBenefits;
        internal System.Windows.Forms.GroupBox grpProration;
        internal System.Windows.Forms.Label lblOverrideReason;
        internal WICComboBox cboOverrideReason;
        internal ToggleRadioButton rdoReIssueCurrent;
        internal ToggleRadioButton rdoReIssueOriginal;
        internal System.Windows.Forms.GroupBox grpMailOptions;
        internal System.Windows.Forms.Label lblMailedReason;
        internal WICComboBox cboReason;
        internal ToggleCheckBox chkMailed;
        internal System.Windows.Forms.Label lblEconomicUnit;
        internal WICComboBox cboEconomicUnit;
        internal System.Windows.Forms.Label lblActiveCard;
        internal System.Windows.Forms.Label lblActiveCardValue;
        internal System.Windows.Forms.Label lblHotCardValue;
        internal System.Windows.Forms.Label lblHotCard;
        internal System.Windows.Forms.HelpProvider hlpHelp;
        internal System.Windows.Forms.GroupBox grpScreenView;
        internal System.Windows.Forms.Label lblViewOfTopLevel;
        internal System.Windows.Forms.Label lblExpandToSee;
        internal WICComboBox cboExpandToSee;
        internal System.Windows.Forms.RadioButton rdoParticipant;
        internal System.Windows.Forms.RadioButton rdoIssuance;
        internal System.Windows.Forms.Button btnAdjustBenefits;
        internal System.Windows.Forms.Button btnWriteRemote;
        internal System.Windows.Forms.GroupBox grpIssuance;
        internal System.Windows.Forms.Label lblIssueReason;
        internal WICComboBox cboIssueReason;
        internal ToggleRadioButton rdoIssueProrated;
        internal ToggleRadioButton rdoIssueOverride;
        internal System.Windows.Forms.Button btnReadCard;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flpButtonPanel;

        private FoodBenefitsEBTViewPresenter _presenter;
        /// <summary>
        /// Pads a one-digit level number to a four-character code, e.g. 1 becomes "1   ". The
        /// result must equal the AssignedCd values in the Expand to See list.
        /// </summary>
        private const string THREE_SPACES = "   ";
        private const string TRANSFER_TEXT = " (Transfer)";
        private const string TRANSFER_NODE_TEXT = "Transfer to Existing Balance";
        /// <summary>
        /// Set while a write or transfer runs, so a second click starts nothing.
        /// </summary>
        private bool _writeToBenefits;
        /// <summary>
        /// True while code changes the tree's expansion or selection. The tree handlers then
        /// neither reset Expand to See nor open popups.
        /// </summary>
        private bool _autoSelectedTreeNodes;
        /// <summary>
        /// These flags hold the card and permission conditions only. The buttons combine them with
        /// the tree state.
        /// </summary>
        private bool _enableWriteCard;
        private bool _enableWriteRemote;
        private bool _enableTransferBenefits;
        private bool _writeAccessible;
        private bool _transferAccessible;
        private bool _writeRemoteAccessible;
        private bool _changePkgAccessible;
        /// <summary>
        /// False while binding or reloading, so the combo and radio handlers do not start another
        /// reload.
        /// </summary>
        private bool _screenLoaded;
        /// <summary>
        /// True while code checks nodes. BeforeCheck then lets remote issuances through, and
        /// AfterCheck leaves the Write button alone.
        /// </summary>
        private bool _autoMarkingBenefits;
        private bool _buttonsMoved;
        /// <summary>
        /// While set, IssuanceChanged stores its changes in _storedIssuanceChanges, and
        /// RestartIssuanceUpdate replays them.
        /// </summary>
        private bool _suspendIssuanceUpdate;
        private bool _showingOverAgeAndDeceased;
        private string _manAdjReasonCd;
        private string _manAdjReason;
        private Dictionary<cParticipantEBTIssuance, bool> _storedIssuanceChanges = new Dictionary<cParticipantEBTIssuance, bool>();

        #region Designer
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
            this.components = new System.ComponentModel.Container();
            this.extBase = new WICExtender(this.components);
            this.lblOverrideReason = new System.Windows.Forms.Label();
            this.lblMailedReason = new System.Windows.Forms.Label();
            this.lblEconomicUnit = new System.Windows.Forms.Label();
            this.lblActiveCard = new System.Windows.Forms.Label();
            this.lblActiveCardValue = new System.Windows.Forms.Label();
            this.lblHotCardValue = new System.Windows.Forms.Label();
            this.lblHotCard = new System.Windows.Forms.Label();
            this.lblViewOfTopLevel = new System.Windows.Forms.Label();
            this.lblExpandToSee = new System.Windows.Forms.Label();
            this.rdoReIssueCurrent = new ToggleRadioButton();
            this.rdoReIssueOriginal = new ToggleRadioButton();
            this.cboOverrideReason = new WICComboBox();
            this.rdoParticipant = new System.Windows.Forms.RadioButton();
            this.rdoIssuance = new System.Windows.Forms.RadioButton();
            this.lblIssueReason = new System.Windows.Forms.Label();
            this.rdoIssueProrated = new ToggleRadioButton();
            this.rdoIssueOverride = new ToggleRadioButton();
            this.cboIssueReason = new WICComboBox();
            this.btnTransferBenefits = new System.Windows.Forms.Button();
            this.btnWriteToCard = new System.Windows.Forms.Button();
            this.treBenefits = new WICFoodBenefitTreeview();
            this.grpProration = new System.Windows.Forms.GroupBox();
            this.grpMailOptions = new System.Windows.Forms.GroupBox();
            this.cboReason = new WICComboBox();
            this.chkMailed = new ToggleCheckBox();
            this.cboEconomicUnit = new WICComboBox();
            this.hlpHelp = new System.Windows.Forms.HelpProvider();
            this.grpScreenView = new System.Windows.Forms.GroupBox();
            this.cboExpandToSee = new WICComboBox();
            this.btnAdjustBenefits = new System.Windows.Forms.Button();
            this.btnWriteRemote = new System.Windows.Forms.Button();
            this.grpIssuance = new System.Windows.Forms.GroupBox();
            this.btnReadCard = new System.Windows.Forms.Button();
            this.flpButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.grpProration.SuspendLayout();
            this.grpMailOptions.SuspendLayout();
            this.grpScreenView.SuspendLayout();
            this.grpIssuance.SuspendLayout();
            this.flpButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblmodifiedDate
            // 
            this.extBase.SetNeverResize(this.lblmodifiedDate, false);
            this.extBase.SetRequired(this.lblmodifiedDate, false);
            this.lblmodifiedDate.UseMnemonic = false;
            // 
            // lblModifiedUser
            // 
            this.extBase.SetNeverResize(this.lblModifiedUser, false);
            this.extBase.SetRequired(this.lblModifiedUser, false);
            this.lblModifiedUser.UseMnemonic = false;
            // 
            // txtFocus
            // 
            this.extBase.SetCanBeNegative(this.txtFocus, false);
            this.extBase.SetIntegerLength(this.txtFocus, 0);
            this.extBase.SetValueType(this.txtFocus, default(AcceptedType));
            // 
            // lblOverrideReason
            // 
            this.lblOverrideReason.Location = new System.Drawing.Point(5, 52);
            this.lblOverrideReason.Name = "lblOverrideReason";
            this.extBase.SetNeverResize(this.lblOverrideReason, false);
            this.extBase.SetRequired(this.lblOverrideReason, false);
            this.lblOverrideReason.Size = new System.Drawing.Size(94, 13);
            this.lblOverrideReason.TabIndex = 3;
            this.lblOverrideReason.Text = "Original Reason";
            this.lblOverrideReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOverrideReason.UseMnemonic = false;
            // 
            // lblMailedReason
            // 
            this.lblMailedReason.Location = new System.Drawing.Point(4, 52);
            this.lblMailedReason.Name = "lblMailedReason";
            this.extBase.SetNeverResize(this.lblMailedReason, false);
            this.extBase.SetRequired(this.lblMailedReason, false);
            this.lblMailedReason.Size = new System.Drawing.Size(63, 13);
            this.lblMailedReason.TabIndex = 7;
            this.lblMailedReason.Text = "Reason";
            this.lblMailedReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMailedReason.UseMnemonic = false;
            // 
            // lblEconomicUnit
            // 
            this.lblEconomicUnit.AutoSize = true;
            this.lblEconomicUnit.Location = new System.Drawing.Point(7, 158);
            this.lblEconomicUnit.Name = "lblEconomicUnit";
            this.extBase.SetNeverResize(this.lblEconomicUnit, false);
            this.extBase.SetRequired(this.lblEconomicUnit, false);
            this.lblEconomicUnit.Size = new System.Drawing.Size(73, 13);
            this.lblEconomicUnit.TabIndex = 407;
            this.lblEconomicUnit.Text = "Economic Unit";
            this.lblEconomicUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblEconomicUnit.UseMnemonic = false;
            // 
            // lblActiveCard
            // 
            this.lblActiveCard.AutoSize = true;
            this.lblActiveCard.Location = new System.Drawing.Point(328, 160);
            this.lblActiveCard.Name = "lblActiveCard";
            this.extBase.SetNeverResize(this.lblActiveCard, false);
            this.extBase.SetRequired(this.lblActiveCard, false);
            this.lblActiveCard.Size = new System.Drawing.Size(64, 13);
            this.lblActiveCard.TabIndex = 409;
            this.lblActiveCard.Text = "Active PAN:";
            this.lblActiveCard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblActiveCard.UseMnemonic = false;
            // 
            // lblActiveCardValue
            // 
            this.lblActiveCardValue.Location = new System.Drawing.Point(402, 160);
            this.lblActiveCardValue.Name = "lblActiveCardValue";
            this.extBase.SetNeverResize(this.lblActiveCardValue, false);
            this.extBase.SetRequired(this.lblActiveCardValue, false);
            this.lblActiveCardValue.Size = new System.Drawing.Size(128, 13);
            this.lblActiveCardValue.TabIndex = 410;
            this.lblActiveCardValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblActiveCardValue.UseMnemonic = false;
            // 
            // lblHotCardValue
            // 
            this.lblHotCardValue.Location = new System.Drawing.Point(652, 160);
            this.lblHotCardValue.Name = "lblHotCardValue";
            this.extBase.SetNeverResize(this.lblHotCardValue, false);
            this.extBase.SetRequired(this.lblHotCardValue, false);
            this.lblHotCardValue.Size = new System.Drawing.Size(128, 13);
            this.lblHotCardValue.TabIndex = 412;
            this.lblHotCardValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHotCardValue.UseMnemonic = false;
            // 
            // lblHotCard
            // 
            this.lblHotCard.AutoSize = true;
            this.lblHotCard.Location = new System.Drawing.Point(569, 160);
            this.lblHotCard.Name = "lblHotCard";
            this.extBase.SetNeverResize(this.lblHotCard, false);
            this.extBase.SetRequired(this.lblHotCard, false);
            this.lblHotCard.Size = new System.Drawing.Size(77, 13);
            this.lblHotCard.TabIndex = 411;
            this.lblHotCard.Text = "Hot Card PAN:";
            this.lblHotCard.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblHotCard.UseMnemonic = false;
            // 
            // lblViewOfTopLevel
            // 
            this.lblViewOfTopLevel.Location = new System.Drawing.Point(2, 23);
            this.lblViewOfTopLevel.Name = "lblViewOfTopLevel";
            this.extBase.SetNeverResize(this.lblViewOfTopLevel, false);
            this.extBase.SetRequired(this.lblViewOfTopLevel, false);
            this.lblViewOfTopLevel.Size = new System.Drawing.Size(84, 13);
            this.lblViewOfTopLevel.TabIndex = 0;
            this.lblViewOfTopLevel.Text = "Top Level View:";
            this.lblViewOfTopLevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblViewOfTopLevel.UseMnemonic = false;
            // 
            // lblExpandToSee
            // 
            this.lblExpandToSee.AutoSize = true;
            this.lblExpandToSee.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblExpandToSee.Location = new System.Drawing.Point(7, 77);
            this.lblExpandToSee.Name = "lblExpandToSee";
            this.extBase.SetNeverResize(this.lblExpandToSee, false);
            this.extBase.SetRequired(this.lblExpandToSee, false);
            this.lblExpandToSee.Size = new System.Drawing.Size(77, 13);
            this.lblExpandToSee.TabIndex = 3;
            this.lblExpandToSee.Text = "Expand to See";
            this.lblExpandToSee.UseMnemonic = false;
            // 
            // rdoReIssueCurrent
            // 
            this.rdoReIssueCurrent.AutoSize = true;
            this.rdoReIssueCurrent.CanBeNull = false;
            this.rdoReIssueCurrent.ChildControl = null;
            this.rdoReIssueCurrent.ControlName = null;
            this.rdoReIssueCurrent.Location = new System.Drawing.Point(6, 21);
            this.rdoReIssueCurrent.Name = "rdoReIssueCurrent";
            this.rdoReIssueCurrent.ReadOnly = false;
            this.rdoReIssueCurrent.Size = new System.Drawing.Size(62, 17);
            this.rdoReIssueCurrent.StillToggling = false;
            this.rdoReIssueCurrent.TabIndex = 1;
            this.rdoReIssueCurrent.TabStop = true;
            this.rdoReIssueCurrent.Text = "Current";
            this.extBase.SetToggle(this.rdoReIssueCurrent, false);
            this.rdoReIssueCurrent.Toggling = false;
            this.rdoReIssueCurrent.UseVisualStyleBackColor = true;
            // 
            // rdoReIssueOriginal
            // 
            this.rdoReIssueOriginal.AutoSize = true;
            this.rdoReIssueOriginal.CanBeNull = false;
            this.rdoReIssueOriginal.ChildControl = this.cboOverrideReason;
            this.rdoReIssueOriginal.ControlName = null;
            this.rdoReIssueOriginal.Location = new System.Drawing.Point(82, 21);
            this.rdoReIssueOriginal.Name = "rdoReIssueOriginal";
            this.rdoReIssueOriginal.ReadOnly = false;
            this.rdoReIssueOriginal.Size = new System.Drawing.Size(61, 17);
            this.rdoReIssueOriginal.StillToggling = false;
            this.rdoReIssueOriginal.TabIndex = 2;
            this.rdoReIssueOriginal.Text = "Original";
            this.extBase.SetToggle(this.rdoReIssueOriginal, false);
            this.rdoReIssueOriginal.Toggling = false;
            this.rdoReIssueOriginal.UseVisualStyleBackColor = true;
            this.rdoReIssueOriginal.CheckedChanged += new System.EventHandler(this.rdoReIssueOriginal_CheckedChanged);
            // 
            // cboOverrideReason
            // 
            this.cboOverrideReason.AllowNull = false;
            this.cboOverrideReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOverrideReason.FormattingEnabled = true;
            this.cboOverrideReason.Location = new System.Drawing.Point(8, 72);
            this.cboOverrideReason.MyActiveList = null;
            this.cboOverrideReason.MyList = null;
            this.cboOverrideReason.Name = "cboOverrideReason";
            this.cboOverrideReason.ReadOnly = false;
            this.cboOverrideReason.Size = new System.Drawing.Size(135, 21);
            this.cboOverrideReason.TabIndex = 4;
            this.cboOverrideReason.Type = default(AcceptedType);
            this.cboOverrideReason.SelectionChangeCommitted += new System.EventHandler(this.cboOverrideReason_SelectionChangeCommitted);
            // 
            // rdoParticipant
            // 
            this.rdoParticipant.AutoSize = true;
            this.rdoParticipant.Location = new System.Drawing.Point(90, 42);
            this.rdoParticipant.Name = "rdoParticipant";
            this.rdoParticipant.Size = new System.Drawing.Size(76, 17);
            this.rdoParticipant.TabIndex = 2;
            this.rdoParticipant.TabStop = true;
            this.rdoParticipant.Text = "Participant";
            this.extBase.SetToggle(this.rdoParticipant, false);
            this.rdoParticipant.UseVisualStyleBackColor = true;
            // 
            // rdoIssuance
            // 
            this.rdoIssuance.AutoSize = true;
            this.rdoIssuance.Location = new System.Drawing.Point(90, 22);
            this.rdoIssuance.Name = "rdoIssuance";
            this.rdoIssuance.Size = new System.Drawing.Size(68, 17);
            this.rdoIssuance.TabIndex = 1;
            this.rdoIssuance.TabStop = true;
            this.rdoIssuance.Text = "Issuance";
            this.extBase.SetToggle(this.rdoIssuance, false);
            this.rdoIssuance.UseVisualStyleBackColor = true;
            this.rdoIssuance.CheckedChanged += new System.EventHandler(this.rdoIssuance_CheckedChanged);
            // 
            // lblIssueReason
            // 
            this.lblIssueReason.Location = new System.Drawing.Point(4, 54);
            this.lblIssueReason.Name = "lblIssueReason";
            this.extBase.SetNeverResize(this.lblIssueReason, false);
            this.extBase.SetRequired(this.lblIssueReason, false);
            this.lblIssueReason.Size = new System.Drawing.Size(94, 13);
            this.lblIssueReason.TabIndex = 3;
            this.lblIssueReason.Text = "Override Reason";
            this.lblIssueReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblIssueReason.UseMnemonic = false;
            // 
            // rdoIssueProrated
            // 
            this.rdoIssueProrated.AutoSize = true;
            this.rdoIssueProrated.CanBeNull = false;
            this.rdoIssueProrated.ChildControl = null;
            this.rdoIssueProrated.ControlName = null;
            this.rdoIssueProrated.Location = new System.Drawing.Point(6, 21);
            this.rdoIssueProrated.Name = "rdoIssueProrated";
            this.rdoIssueProrated.ReadOnly = false;
            this.rdoIssueProrated.Size = new System.Drawing.Size(67, 17);
            this.rdoIssueProrated.StillToggling = false;
            this.rdoIssueProrated.TabIndex = 1;
            this.rdoIssueProrated.TabStop = true;
            this.rdoIssueProrated.Text = "Prorated";
            this.extBase.SetToggle(this.rdoIssueProrated, false);
            this.rdoIssueProrated.Toggling = false;
            this.rdoIssueProrated.UseVisualStyleBackColor = true;
            // 
            // rdoIssueOverride
            // 
            this.rdoIssueOverride.AutoSize = true;
            this.rdoIssueOverride.CanBeNull = false;
            this.rdoIssueOverride.ChildControl = this.cboIssueReason;
            this.rdoIssueOverride.ControlName = null;
            this.rdoIssueOverride.Location = new System.Drawing.Point(75, 21);
            this.rdoIssueOverride.Name = "rdoIssueOverride";
            this.rdoIssueOverride.ReadOnly = false;
            this.rdoIssueOverride.Size = new System.Drawing.Size(67, 17);
            this.rdoIssueOverride.StillToggling = false;
            this.rdoIssueOverride.TabIndex = 2;
            this.rdoIssueOverride.Text = "Override";
            this.extBase.SetToggle(this.rdoIssueOverride, false);
            this.rdoIssueOverride.Toggling = false;
            this.rdoIssueOverride.UseVisualStyleBackColor = true;
            this.rdoIssueOverride.CheckedChanged += new System.EventHandler(this.rdoReIssueOriginal_CheckedChanged);
            // 
            // cboIssueReason
            // 
            this.cboIssueReason.AllowNull = false;
            this.cboIssueReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIssueReason.FormattingEnabled = true;
            this.cboIssueReason.Location = new System.Drawing.Point(6, 73);
            this.cboIssueReason.MyActiveList = null;
            this.cboIssueReason.MyList = null;
            this.cboIssueReason.Name = "cboIssueReason";
            this.cboIssueReason.ReadOnly = false;
            this.cboIssueReason.Size = new System.Drawing.Size(139, 21);
            this.cboIssueReason.TabIndex = 4;
            this.cboIssueReason.Type = default(AcceptedType);
            this.cboIssueReason.SelectionChangeCommitted += new System.EventHandler(this.cboOverrideReason_SelectionChangeCommitted);
            // 
            // btnTransferBenefits
            // 
            this.btnTransferBenefits.Location = new System.Drawing.Point(0, 75);
            this.btnTransferBenefits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.btnTransferBenefits.Name = "btnTransferBenefits";
            this.btnTransferBenefits.Size = new System.Drawing.Size(103, 23);
            this.btnTransferBenefits.TabIndex = 3;
            this.btnTransferBenefits.Text = "Transfer &Benefits";
            this.btnTransferBenefits.UseVisualStyleBackColor = true;
            this.btnTransferBenefits.Click += new System.EventHandler(this.btnTransferBenefits_Click);
            // 
            // btnWriteToCard
            // 
            this.btnWriteToCard.Location = new System.Drawing.Point(0, 50);
            this.btnWriteToCard.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.btnWriteToCard.Name = "btnWriteToCard";
            this.btnWriteToCard.Size = new System.Drawing.Size(103, 23);
            this.btnWriteToCard.TabIndex = 2;
            this.btnWriteToCard.Text = "&Write to Card";
            this.btnWriteToCard.UseVisualStyleBackColor = true;
            this.btnWriteToCard.Click += new System.EventHandler(this.btnWriteToCard_Click);
            // 
            // treBenefits
            // 
            this.treBenefits.CheckBoxes = true;
            this.treBenefits.DataSource = null;
            this.treBenefits.Location = new System.Drawing.Point(12, 180);
            this.treBenefits.MappingName = null;
            this.treBenefits.Name = "treBenefits";
            this.treBenefits.Size = new System.Drawing.Size(711, 287);
            this.treBenefits.TabIndex = 8;
            this.treBenefits.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treBenefits_BeforeCheck);
            this.treBenefits.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treBenefits_AfterCheck);
            this.treBenefits.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treBenefits_AfterCollapse);
            this.treBenefits.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treBenefits_AfterExpand);
            this.treBenefits.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treBenefits_BeforeSelect);
            this.treBenefits.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treBenefits_AfterSelect);
            this.treBenefits.Click += new System.EventHandler(this.trebenefits_Click);
            this.treBenefits.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trebenefits_MouseUp);
            // 
            // grpProration
            // 
            this.grpProration.Controls.Add(this.lblOverrideReason);
            this.grpProration.Controls.Add(this.cboOverrideReason);
            this.grpProration.Controls.Add(this.rdoReIssueCurrent);
            this.grpProration.Controls.Add(this.rdoReIssueOriginal);
            this.grpProration.Location = new System.Drawing.Point(620, 28);
            this.grpProration.Name = "grpProration";
            this.grpProration.Size = new System.Drawing.Size(151, 114);
            this.grpProration.TabIndex = 6;
            this.grpProration.TabStop = false;
            this.grpProration.Text = "Reissuance";
            this.grpProration.Visible = false;
            // 
            // grpMailOptions
            // 
            this.grpMailOptions.Controls.Add(this.lblMailedReason);
            this.grpMailOptions.Controls.Add(this.cboReason);
            this.grpMailOptions.Controls.Add(this.chkMailed);
            this.grpMailOptions.Location = new System.Drawing.Point(329, 28);
            this.grpMailOptions.Name = "grpMailOptions";
            this.grpMailOptions.Size = new System.Drawing.Size(126, 114);
            this.grpMailOptions.TabIndex = 5;
            this.grpMailOptions.TabStop = false;
            this.grpMailOptions.Text = "Mail";
            this.grpMailOptions.Visible = false;
            // 
            // cboReason
            // 
            this.cboReason.AllowNull = false;
            this.cboReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboReason.FormattingEnabled = true;
            this.cboReason.Location = new System.Drawing.Point(5, 73);
            this.cboReason.MyActiveList = null;
            this.cboReason.MyList = null;
            this.cboReason.Name = "cboReason";
            this.cboReason.ReadOnly = false;
            this.cboReason.Size = new System.Drawing.Size(114, 21);
            this.cboReason.TabIndex = 6;
            this.cboReason.Type = default(AcceptedType);
            this.cboReason.SelectionChangeCommitted += new System.EventHandler(this.cboReason_SelectionChangeCommitted);
            // 
            // chkMailed
            // 
            this.chkMailed.ActiveControl = false;
            this.chkMailed.AllowNull = true;
            this.chkMailed.AutoSize = true;
            this.chkMailed.ChildControl = this.cboReason;
            this.chkMailed.ControlName = null;
            this.chkMailed.ForceDisable = false;
            this.chkMailed.IsReadOnly = false;
            this.chkMailed.Location = new System.Drawing.Point(6, 21);
            this.chkMailed.Name = "chkMailed";
            this.chkMailed.ReadOnly = false;
            this.chkMailed.Reverse = false;
            this.chkMailed.Size = new System.Drawing.Size(56, 17);
            this.chkMailed.TabIndex = 1;
            this.chkMailed.Text = "Mailed";
            this.chkMailed.UseVisualStyleBackColor = true;
            this.chkMailed.CheckedChanged += new System.EventHandler(this.chkMailed_CheckedChanged);
            // 
            // cboEconomicUnit
            // 
            this.cboEconomicUnit.AllowNull = false;
            this.cboEconomicUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEconomicUnit.FormattingEnabled = true;
            this.cboEconomicUnit.Location = new System.Drawing.Point(86, 155);
            this.cboEconomicUnit.MyActiveList = null;
            this.cboEconomicUnit.MyList = null;
            this.cboEconomicUnit.Name = "cboEconomicUnit";
            this.cboEconomicUnit.ReadOnly = false;
            this.cboEconomicUnit.Size = new System.Drawing.Size(235, 21);
            this.cboEconomicUnit.TabIndex = 7;
            this.cboEconomicUnit.Type = default(AcceptedType);
            this.cboEconomicUnit.SelectedIndexChanged += new System.EventHandler(this.cboEconomicUnit_SelectedIndexChanged);
            // 
            // hlpHelp
            // 
            this.hlpHelp.HelpNamespace = "TALMEBEX_Help.chm";
            // 
            // grpScreenView
            // 
            this.grpScreenView.Controls.Add(this.lblViewOfTopLevel);
            this.grpScreenView.Controls.Add(this.lblExpandToSee);
            this.grpScreenView.Controls.Add(this.cboExpandToSee);
            this.grpScreenView.Controls.Add(this.rdoParticipant);
            this.grpScreenView.Controls.Add(this.rdoIssuance);
            this.grpScreenView.Location = new System.Drawing.Point(117, 28);
            this.grpScreenView.Name = "grpScreenView";
            this.grpScreenView.Size = new System.Drawing.Size(211, 114);
            this.grpScreenView.TabIndex = 4;
            this.grpScreenView.TabStop = false;
            this.grpScreenView.Text = "Screen View";
            // 
            // cboExpandToSee
            // 
            this.cboExpandToSee.AllowNull = false;
            this.cboExpandToSee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExpandToSee.FormattingEnabled = true;
            this.cboExpandToSee.Location = new System.Drawing.Point(90, 74);
            this.cboExpandToSee.MyActiveList = null;
            this.cboExpandToSee.MyList = null;
            this.cboExpandToSee.Name = "cboExpandToSee";
            this.cboExpandToSee.ReadOnly = false;
            this.cboExpandToSee.Size = new System.Drawing.Size(110, 21);
            this.cboExpandToSee.TabIndex = 4;
            this.cboExpandToSee.Type = default(AcceptedType);
            this.cboExpandToSee.SelectedValueChanged += new System.EventHandler(this.cboExpandToSee_SelectedValueChanged);
            // 
            // btnAdjustBenefits
            // 
            this.btnAdjustBenefits.Enabled = false;
            this.btnAdjustBenefits.Location = new System.Drawing.Point(0, 25);
            this.btnAdjustBenefits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.btnAdjustBenefits.Name = "btnAdjustBenefits";
            this.btnAdjustBenefits.Size = new System.Drawing.Size(103, 23);
            this.btnAdjustBenefits.TabIndex = 1;
            this.btnAdjustBenefits.Text = "&Adjust Benefits";
            this.btnAdjustBenefits.UseVisualStyleBackColor = true;
            this.btnAdjustBenefits.Click += new System.EventHandler(this.btnAdjustBenefits_Click);
            // 
            // btnWriteRemote
            // 
            this.btnWriteRemote.Location = new System.Drawing.Point(0, 100);
            this.btnWriteRemote.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.btnWriteRemote.Name = "btnWriteRemote";
            this.btnWriteRemote.Size = new System.Drawing.Size(103, 23);
            this.btnWriteRemote.TabIndex = 4;
            this.btnWriteRemote.Text = "Write Rem&ote";
            this.btnWriteRemote.UseVisualStyleBackColor = true;
            this.btnWriteRemote.Visible = false;
            this.btnWriteRemote.Click += new System.EventHandler(this.btnWriteOffline_Click);
            // 
            // grpIssuance
            // 
            this.grpIssuance.Controls.Add(this.lblIssueReason);
            this.grpIssuance.Controls.Add(this.cboIssueReason);
            this.grpIssuance.Controls.Add(this.rdoIssueProrated);
            this.grpIssuance.Controls.Add(this.rdoIssueOverride);
            this.grpIssuance.Location = new System.Drawing.Point(463, 28);
            this.grpIssuance.Name = "grpIssuance";
            this.grpIssuance.Size = new System.Drawing.Size(151, 114);
            this.grpIssuance.TabIndex = 413;
            this.grpIssuance.TabStop = false;
            this.grpIssuance.Text = "New Issuance";
            this.grpIssuance.Visible = false;
            // 
            // btnReadCard
            // 
            this.btnReadCard.Location = new System.Drawing.Point(0, 0);
            this.btnReadCard.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new System.Drawing.Size(103, 23);
            this.btnReadCard.TabIndex = 0;
            this.btnReadCard.Text = "Read &Card";
            this.btnReadCard.UseVisualStyleBackColor = true;
            this.btnReadCard.Click += new System.EventHandler(this.btnReadCard_Click);
            // 
            // flpButtonPanel
            // 
            this.flpButtonPanel.Controls.Add(this.btnReadCard);
            this.flpButtonPanel.Controls.Add(this.btnAdjustBenefits);
            this.flpButtonPanel.Controls.Add(this.btnWriteToCard);
            this.flpButtonPanel.Controls.Add(this.btnTransferBenefits);
            this.flpButtonPanel.Controls.Add(this.btnWriteRemote);
            this.flpButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpButtonPanel.Location = new System.Drawing.Point(7, 29);
            this.flpButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.flpButtonPanel.Name = "flpButtonPanel";
            this.flpButtonPanel.Size = new System.Drawing.Size(104, 125);
            this.flpButtonPanel.TabIndex = 415;
            // 
            // FoodBenefitsEBTView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.flpButtonPanel);
            this.Controls.Add(this.grpIssuance);
            this.Controls.Add(this.grpScreenView);
            this.Controls.Add(this.lblHotCardValue);
            this.Controls.Add(this.lblHotCard);
            this.Controls.Add(this.lblActiveCardValue);
            this.Controls.Add(this.lblActiveCard);
            this.Controls.Add(this.cboEconomicUnit);
            this.Controls.Add(this.lblEconomicUnit);
            this.Controls.Add(this.grpMailOptions);
            this.Controls.Add(this.grpProration);
            this.Controls.Add(this.treBenefits);
            this.HeaderText = "Food Benefits";
            this.hlpHelp.SetHelpKeyword(this, "/Clinic_Services_Panels/Clinic_Services_Food_Benefits_(EBT)_Panels/Food_Benefits_Panel_(EBT).htm");
            this.hlpHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "FoodBenefitsEBTView";
            this.hlpHelp.SetShowHelp(this, true);
            this.Text = "1";
            this.Controls.SetChildIndex(this.lblmodifiedDate, 0);
            this.Controls.SetChildIndex(this.lblModifiedUser, 0);
            this.Controls.SetChildIndex(this.txtFocus, 0);
            this.Controls.SetChildIndex(this.treBenefits, 0);
            this.Controls.SetChildIndex(this.grpProration, 0);
            this.Controls.SetChildIndex(this.grpMailOptions, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnit, 0);
            this.Controls.SetChildIndex(this.cboEconomicUnit, 0);
            this.Controls.SetChildIndex(this.lblActiveCard, 0);
            this.Controls.SetChildIndex(this.lblActiveCardValue, 0);
            this.Controls.SetChildIndex(this.lblHotCard, 0);
            this.Controls.SetChildIndex(this.lblHotCardValue, 0);
            this.Controls.SetChildIndex(this.grpScreenView, 0);
            this.Controls.SetChildIndex(this.grpIssuance, 0);
            this.Controls.SetChildIndex(this.flpButtonPanel, 0);
            this.grpProration.ResumeLayout(false);
            this.grpProration.PerformLayout();
            this.grpMailOptions.ResumeLayout(false);
            this.grpMailOptions.PerformLayout();
            this.grpScreenView.ResumeLayout(false);
            this.grpScreenView.PerformLayout();
            this.grpIssuance.ResumeLayout(false);
            this.grpIssuance.PerformLayout();
            this.flpButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        // Methods
        #region Constructor
        public FoodBenefitsEBTView()
        {
            // Lets the form be hosted inside another control, because a top-level form cannot be
            // added as a child.
            this.TopLevel = false;
            this.InitializeComponent();
        }
        #endregion

        #region Interface
        #region Method
        public void BindData(bool firstTime)
        {
            // Save off the current Economic Unit Key, so that we
            // can automatically reselect it after rebinding.

            if (firstTime)
            {
                this.chkMailed.Selected = null;
                this.rdoReIssueOriginal.Selected = null;

                // Each code combo shows LongDc and returns AssignedCd. MyList gets the full code
                // list, and MyActiveList the active codes.
                this.cboReason.DataBindings.Clear();
                this.cboReason.ValueMember = "AssignedCd";
                this.cboReason.DisplayMember = "LongDc";
                this.cboReason.MyList = this._presenter.MailReasonCodes;
                this.cboReason.MyActiveList = this._presenter.ActiveMailReasonCodes;

                this.cboExpandToSee.DataBindings.Clear();
                this.cboExpandToSee.ValueMember = "AssignedCd";
                this.cboExpandToSee.DisplayMember = "LongDc";
                this.cboExpandToSee.MyList = this._presenter.FILevelToSeeCodes;
                this.cboExpandToSee.MyActiveList = this._presenter.ActiveFILevelToSeeCodes;


                this.cboOverrideReason.DataBindings.Clear();
                this.cboOverrideReason.ValueMember = "AssignedCd";
                this.cboOverrideReason.DisplayMember = "LongDc";
                this.cboOverrideReason.MyList = this._presenter.ReissueProrationOverrideReasonCodes;
                this.cboOverrideReason.MyActiveList = this._presenter.ActiveReissueProrationOverrideReasonCodes;

                this.cboIssueReason.DataBindings.Clear();
                this.cboIssueReason.ValueMember = "AssignedCd";
                this.cboIssueReason.DisplayMember = "LongDc";
                this.cboIssueReason.MyList = this._presenter.ProrationOverrideReasonCodes;
                this.cboIssueReason.MyActiveList = this._presenter.ActiveProrationOverrideReasonCodes;
            }

            // Binding the combo below raises cboEconomicUnit_SelectedIndexChanged. Clearing
            // _screenLoaded makes that handler ignore it. The old value is restored at the end, so
            // a call made before load does not mark the screen as loaded.
            bool prevScreenLoaded = this._screenLoaded;
            this._screenLoaded = false;
            cIncomeFamily prevEU = null;
            if (!firstTime)
            {
                if (this._presenter.SelectedIncomeFamily != null)
                {
                    prevEU = this._presenter.SelectedIncomeFamily;
                }
            }
            this.cboEconomicUnit.DataBindings.Clear();
            this.cboEconomicUnit.ValueMember = "ID";
            this.cboEconomicUnit.DisplayMember = "DescriptionNumberAndStatus";
            this.cboEconomicUnit.DataSource = this._presenter.EconomicUnits;
            this.cboEconomicUnit.MyList = this._presenter.EconomicUnits;
            this.cboEconomicUnit.MyActiveList = this._presenter.EconomicUnits; // + Food Benefits panel can view potentially inactive records

            // Puts back the selection held before rebinding, in case binding the new list changed
            // it. On the first bind, the presenter's own selection is used.
            if (prevEU != null)
            {
                this._presenter.SelectedIncomeFamily = prevEU;
            }

            if (this._presenter.SelectedIncomeFamily != null)
            {
                this.cboEconomicUnit.SelectedValue = this._presenter.SelectedIncomeFamily.ID;
            }
            this._screenLoaded = prevScreenLoaded;
        }

        public bool selectedOverride
        {
            get { return this.rdoIssueOverride.Checked; }
        }

        public bool SelectedOriginal
        {
            get { return this.rdoReIssueOriginal.Checked; }
        }

        public bool CardMailed
        {
            get { return this.chkMailed.Checked; }
        }

        public string CardMailedReason
        {
            get
            {
                // When the card is not mailed, the code is four spaces, not an empty string.
                string tmpMailReasonCd = "    ";
                if (this.CardMailed)
                {
                    tmpMailReasonCd = this.cboReason.SelectedValue.ToString();
                }

                return tmpMailReasonCd;
            }
        }

        public bool ProrationOverriden
        {
            // Reads the same radio as SelectedOriginal: choosing the original issuance counts as a
            // proration override.
            get { return this.rdoReIssueOriginal.Checked; }
        }

        public string IssueOverridenReason
        {
            get { return this.cboIssueReason.SelectedValue.ToString(); }
        }

        string IFoodBenefitsEBTView.ReIssueOverrideReason
        {
            get { return this.ReIssueOverridenReason; }
        }

        public string ReIssueOverridenReason
        {
            get
            {
                var tmpOverrideReasonCd = String.Empty;
                if (this.ProrationOverriden)
                {
                    tmpOverrideReasonCd = this.cboOverrideReason.SelectedValue.ToString();
                }

                return tmpOverrideReasonCd;
            }
        }

        public string ManAdjustReasonCode
        {
            get
            {
                return _manAdjReasonCd;
            }
            set
            {
                _manAdjReasonCd = value;
            }
        }

        public string ManAdjustReason
        {
            get
            {
                return _manAdjReason;
            }
            set
            {
                _manAdjReason = value;
            }
        }
        #endregion
        #region Properties
        [CreateNew]
        public FoodBenefitsEBTViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                // The back reference lets the presenter drive this view. [CreateNew] has
                // ObjectBuilder inject a new presenter for each view.
                this._presenter.View = this;
            }
        }
        #endregion
        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            // Format the view according to which version of screen we are loading
            this.InitializeButtons();
            // Buttons, security flags and tree groups are set up before the presenter's ready
            // step, which binds and enables controls from them.
            this.SetSecurity();
            this.InitializeTreeview();

            this._presenter.OnViewReady();

            base.OnLoad(e);

            if (this._presenter.SelectedIncomeFamily != null)
            {
                this.cboEconomicUnit.SelectedValue = this._presenter.SelectedIncomeFamily.ID;
            }
            // Set last, so the SelectedValue assignment above does not trigger an economic unit
            // reload.
            _screenLoaded = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The balance popup check waits until the form is on screen.
            this.treBenefits.Focus();
            this._presenter.CheckForAutoEUBalanceToIssuePopup(_canEdit);
        } //OnShown

        protected override void SetSecurity()
        {
            this.ViewName = "FD Food Benefits";
            // A missing view permission leaves the user with no add, edit or delete rights.
            IUnitAccess viewSecurityX = this._presenter.SetSecurity(this.ViewName, true);

            if (viewSecurityX != null)
            {
                this._canAdd = viewSecurityX.CanAdd;
                this._canEdit = viewSecurityX.CanEdit;
                this._canDelete = viewSecurityX.CanDelete;
            }
            else
            {
                this._canAdd = false;
                this._canEdit = false;
                this._canDelete = false;
            }

            // Writing and transferring follow the view's edit right. Remote writing has its own
            // unit.
            this._writeAccessible = this._canEdit;
            this._transferAccessible = this._canEdit;

            string restrictedUnitNmX = "FD Food Package";
            IUnitAccess packageSecurityX = this._presenter.SetSecurity(restrictedUnitNmX, true);
            this._changePkgAccessible = packageSecurityX.CanAdd;

            string remoteWriteUnitNmX = "FD Remote Benefits Button";
            IUnitAccess remoteWriteUnitSecurityX = this._presenter.SetSecurity(remoteWriteUnitNmX, true);
            this._writeRemoteAccessible = remoteWriteUnitSecurityX.CanExecute;

            base.SetSecurity();
        } //SetSecurity

        public void SetupStandardView(bool firstTime = false)
        {
            // Shows the unsent-benefit message once per setup. SelectAvailableBenefits then sets
            // the buttons again.
            this.CheckForUnsentBenefits();
            this.SelectAvailableBenefits(firstTime);

            if (this.grpProration.Visible == true && this._canEdit == false)
                this.grpProration.Enabled = false;

            if (this.treBenefits.TopNode != null)
                this.treBenefits.Nodes[0].EnsureVisible();

            this.treBenefits.Refresh();

            // Runs last, so a missing issue permission overrides any button that
            // SelectAvailableBenefits enabled.
            this.CheckIssuanceAccess();
        } //SetupStandardView

        private void CheckIssuanceAccess()
        {
            var issueBenefitsUnitNm = "FD Issue Benefits";
            var issuanceUnitSecurity = this._presenter.SetSecurity(issueBenefitsUnitNm, true);

            // Only users with edit rights are restricted here. For read-only users, the flags from
            // SetSecurity already keep these buttons off.
            if (this._canEdit == true && issuanceUnitSecurity.CanExecute == false)
            {
                this.btnWriteToCard.Enabled = false;
                this.btnWriteRemote.Enabled = false;

                // Transfer is disabled here only when online.
                if (this._presenter.IsOnline)
                    this.btnTransferBenefits.Enabled = false;
            }
        } //CheckIssuanceAccess

        /// <summary>
        /// Recomputes, for the selected unit and mode, which packages are checked and which buttons
        /// and groups are enabled. SelectedIncomeFamily must be set. Online, this reads the card
        /// itself.
        /// </summary>
        private void SelectAvailableBenefits(bool firstTime = false)
        {
            this.treBenefits.BeginUpdate();

            // Preview rebuilds are held until RestartIssuanceUpdate, and the tree handlers ignore
            // the expansion changes made below.
            this.SuspendIssuanceUpdate();
            this._autoSelectedTreeNodes = true;

            // Every package starts unchecked and disabled. Unchecking raises AfterCheck, which
            // passes each package to AddToDeletedIssuances.
            this.MarkBenefitsDisabled();
            this._enableWriteCard = false;
            this._enableWriteRemote = false;
            this._enableTransferBenefits = false;

            var tmpActiveCard = this._presenter.EUCurrentActiveCard;
            var tmpPendingIssuances = false;
            // Pending remote issuances are looked up only when the unit has an active or a hot
            // card. With neither, there are none.
            if (tmpActiveCard == null)
            {
                if (this._presenter.EUCurrentHotCard != null)
                {
                    tmpPendingIssuances = this._presenter.PendingRemoteIssuances();
                }
            }
            else
            {
                tmpPendingIssuances = this._presenter.PendingRemoteIssuances();
            }

            // Writing to the card needs an active card and no remote issuance still waiting.
            if (this._writeAccessible && tmpActiveCard != null && tmpPendingIssuances == false && tmpActiveCard.IsAnActiveCard)
            {
                this._enableWriteCard = this._writeAccessible;
            }
            // The Write Remote button is shown only offline, and only with the remote-write right.
            if (this._writeRemoteAccessible && this._presenter.IsOffline)
            {
                this.btnWriteRemote.Visible = true;
                if (tmpActiveCard != null && tmpPendingIssuances == false && tmpActiveCard.IsAnActiveCard)
                {
                    this._enableWriteRemote = this._writeRemoteAccessible;
                }
            }
            else
            {
                this.btnWriteRemote.Enabled = false;
                this.btnWriteRemote.Visible = false;
            }
            // A transfer is possible only offline, onto an active replacement card, with transfers
            // pending.
            if (this._transferAccessible && this._presenter.IsOffline && tmpActiveCard != null && tmpPendingIssuances == false && tmpActiveCard.IsAnActiveCard && tmpActiveCard.IsAReplacementCard && this._presenter.AreTransfersPending)
            {
                this._enableTransferBenefits = true;
            }

            // IsOnline and IsOffline are tested separately. The offline-only steps inside this
            // branch test IsOffline again.
            if (!this._presenter.IsOnline)
            {
                // Passing false makes MarkNewBenefitsEnabled check every new issuance.
                this.MarkNewBenefitsEnabled(false);

                // Offline with unsent benefits, nothing can be read or written, and the tree falls
                // back to the issuance level.
                if (this._presenter.IsOffline && this._presenter.DoesEUHaveUnsentBenefits(suppressMessage: true))
                {
                    this.btnReadCard.Enabled = false;
                    this.btnWriteToCard.Enabled = false;
                    this._autoMarkingBenefits = true;
                    this.ResetNodes();
                    this._autoMarkingBenefits = false;
                }
                else {
                    this.btnWriteToCard.Enabled = this._enableWriteCard && !this._enableTransferBenefits && this._presenter.HasIssuancesToWrite && this.treBenefits.Nodes.Count != 0;
                    if (this.btnWriteToCard.Enabled == false)
                    {
                        this._autoMarkingBenefits = true;
                        this.ResetNodes();
                        this._autoMarkingBenefits = false;
                    }

                    // Offline, the card must be read before writing: while Read Card is available,
                    // Write to Card stays off.
                    this.btnReadCard.Enabled = !this._presenter.HasCardBeenRead && tmpActiveCard != null && tmpActiveCard.IsAnActiveCard && this.treBenefits.Nodes.Count != 0;
                    if (this.btnReadCard.Enabled == true)
                    {
                        this.btnWriteToCard.Enabled = false;
                    }
                }
                this.chkMailed.Enabled = this.btnWriteToCard.Enabled;

                // A precertification benefit pre-checks Mailed, but only on the first load and
                // only when writing is possible.
                if (this.chkMailed.Enabled && this._presenter.PrecertBenefitCreated)
                {
                    if (firstTime)
                    {
                        this.chkMailed.Checked = true;
                    }
                }

                if (this._writeRemoteAccessible == true)
                {
                    this.btnWriteRemote.Enabled = this._enableWriteRemote && !this.chkMailed.Checked && this.treBenefits.Nodes.Count != 0;
                }

                // && short-circuits, so transfer months are marked only when the transfer
                // conditions hold. When the transfer is enabled, every other action is turned off.
                this.btnTransferBenefits.Enabled = this._enableTransferBenefits && this.MarkPendingTransferIssuances();
                if (this.btnTransferBenefits.Enabled)
                {
                    this.btnReadCard.Enabled = false;
                    this.btnAdjustBenefits.Enabled = false;
                    this.btnWriteToCard.Enabled = false;
                    this.btnWriteRemote.Enabled = false;
                }
            }
            else
            {
                this.btnTransferBenefits.Enabled = false;
                this.btnReadCard.Enabled = false;
                // Online, the card is read automatically. If the read fails, nothing can be
                // adjusted or issued.
                if (this._presenter.ReadCard() == false)
                {
                    this.btnAdjustBenefits.Enabled = false;
                    this.btnWriteToCard.Enabled = false;
                }
                else
                {
                    this.MarkNewBenefitsEnabled(false);

                    this.btnWriteToCard.Enabled = this._enableWriteCard && !this._enableTransferBenefits && this._presenter.HasIssuancesToWrite && this.treBenefits.Nodes.Count != 0;
                    if (this.btnWriteToCard.Enabled == false)
                    {
                        this._autoMarkingBenefits = true;
                        this.ResetNodes();
                        this._autoMarkingBenefits = false;
                    }

                    // Adjusting needs a tree, no unsent benefits and an active card.
                    this.btnAdjustBenefits.Enabled = (this.treBenefits.Nodes.Count > 0 && this._presenter.DoesEUHaveUnsentBenefits(suppressMessage: true) == false && tmpActiveCard != null && tmpActiveCard.IsAnActiveCard && !this.btnTransferBenefits.Enabled);
                }
            }

            // Shows the pending remote issuance message, or clears the system messages when none
            // is pending.
            if (tmpPendingIssuances == true)
                this._presenter.ShowPendingRemoteIssuanceMessage();
            else
                this._presenter.ClearSystemMessages();

            this._autoSelectedTreeNodes = false;

            // An ended unit (EndDt now or earlier) or the over-age and deceased list makes the
            // panel read-only. The action buttons stay off in both cases.
            if ((this._presenter.SelectedIncomeFamily.EndDt.HasValue && this._presenter.SelectedIncomeFamily.EndDt.Value <= DateTimeOffset.Now) || this._presenter.ShowingOverAgeAndDeceased)
            {
                this.btnAdjustBenefits.Enabled = false;
                this.btnWriteRemote.Enabled = false;
                this.btnWriteToCard.Enabled = false;
                this.btnTransferBenefits.Enabled = false;
                this.btnReadCard.Enabled = false;
                this.cboExpandToSee.Enabled = false;
                this.rdoIssuance.Enabled = false;
                this.rdoParticipant.Enabled = false;
                this.treBenefits.Enabled = false;

                if (this.grpMailOptions.Visible == true)
                    this.grpMailOptions.Enabled = false;
                if (this.grpIssuance.Visible == true)
                    this.grpIssuance.Enabled = false;
                if (this.grpProration.Visible == true)
                    this.grpProration.Enabled = false;
            }
            else
            {
                this.rdoIssuance.Enabled = true;
                this.treBenefits.Enabled = true;
                this.rdoParticipant.Enabled = true;
                this.cboExpandToSee.Enabled = true;
                if (this.grpMailOptions.Visible == true)
                    this.grpMailOptions.Enabled = true;
                if (this.grpIssuance.Visible == true && this._presenter.IssueEnabled)
                    this.grpIssuance.Enabled = true;
                if (this.grpProration.Visible == true && this._presenter.ReIssueEnabled)
                    this.grpProration.Enabled = true;
            }

            // The over-age and deceased list stays browsable: the tree and view controls are
            // re-enabled, but the issuance groups stay disabled.
            if (this._presenter.ShowingOverAgeAndDeceased)
            {
                this.treBenefits.Enabled = true;
                this.rdoIssuance.Enabled = true;
                this.rdoParticipant.Enabled = true;
                this.cboExpandToSee.Enabled = true;
                if (this.grpIssuance.Visible == true)
                    this.grpIssuance.Enabled = false;
                if (this.grpProration.Visible == true)
                    this.grpProration.Enabled = false;
            }
            else
            {
                if (this.grpIssuance.Visible == true && this._presenter.IssueEnabled)
                    this.grpIssuance.Enabled = true;
                if (this.grpProration.Visible == true && this._presenter.ReIssueEnabled)
                    this.grpProration.Enabled = true;
            }

            // Replayed inside BeginUpdate, so the rebuilt previews are drawn once, at EndUpdate.
            this.RestartIssuanceUpdate();

            this.treBenefits.EndUpdate();
        } //SelectAvailableBenefits

        public void CheckForUnsentBenefits()
        {
            if (this._presenter.DoesEUHaveUnsentBenefits(suppressMessage: false))
            {
                this.btnWriteToCard.Enabled = false;
                this.btnAdjustBenefits.Enabled = false;
            }
        } //CheckForUnsentBenefits

        public void cboEconomicUnit_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this._screenLoaded == true)
            {
                // The cast relies on ValueMember "ID" holding a Guid.
                var newEconomicUnit = (Guid)this.cboEconomicUnit.SelectedValue;
                // Reselecting the same economic unit does nothing.
                if (this._presenter.SelectedIncomeFamily != null && this._presenter.SelectedIncomeFamily.ID != newEconomicUnit)
                {
                    this._screenLoaded = false; // SelectedIncomeFamily.set calls LoadWicView, which resets the combo box back to the originally selected EU
                    // Find returns null when the chosen unit is not in the current benefit
                    // family's list.
                    this._presenter.SelectedIncomeFamily = this._presenter.CurrentBenefitFamily.cIncomeFamilyList.Find(ifam => ifam.ID == newEconomicUnit);
                    this._presenter.LoadEBTView(firstTime: true, packageSwitchCheck: false);
                    this._screenLoaded = true;

                    // The balance popup is offered again for the newly chosen unit.
                    this._presenter.CheckForAutoEUBalanceToIssuePopup(this._canEdit);
                }
            }
        } //cboEconomicUnit_SelectedIndexChanged


        /// <summary>
        /// Occurs when the user clicks the Read Card button. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReadCard_Click(Object sender, EventArgs e)
        {
            // Locks mouse movement within the currently active form
            this._presenter.CallLockMouse();

            // A failed read leaves the buttons as they are, with Read Card still enabled for
            // another try.
            if (this._presenter.ReadCard() == true)
            {
                this.btnWriteToCard.Enabled = this._enableWriteCard && !this._enableTransferBenefits && this._presenter.HasIssuancesToWrite && this.treBenefits.Nodes.Count != 0;
                if (this._presenter.IsOffline)
                {
                    // Offline, the view is reloaded with the card's data.
                    this._presenter.LoadEBTView(firstTime: false, packageSwitchCheck: false);
                }

                // Applied again after the Write button was recalculated, so a missing issue right
                // still wins.
                this.CheckIssuanceAccess();

                // Previews need a read card, so they can be built only now.
                this.UpdatePreviewAfterRead();

                if (this._writeRemoteAccessible == true)
                {
                    this.btnWriteRemote.Enabled = this._enableWriteRemote && !this.chkMailed.Checked;
                }
                if (this.btnWriteToCard.Enabled == true)
                {
                    this.btnWriteToCard.Focus();
                }
                this.btnReadCard.Enabled = false;
            }

            // Releases mouse movement within the currently active form
            this._presenter.CallUnLockMouse();

            // The balance popup check runs whether or not the read succeeded.
            this._presenter.CheckForAutoEUBalanceToIssuePopup(this._canEdit);
        } //btnReadCard_Click

        /// <summary>
        /// Occurs when the user clicks the Issue Benefits button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnWriteToCard_Click(Object sender, EventArgs e)
        {
            // Blocks a second write while one is running, e.g. a click that arrives while a
            // message box from the first write is open.
            if (this._writeToBenefits == false)
            {
                try
                {
                    // Locks mouse movement within the currently active form
                    this._presenter.CallLockMouse();

                    // Clears the manual adjustment reason from an earlier preview popup so it does
                    // not carry into a plain write.
                    this.ManAdjustReason = null;
                    this.ManAdjustReasonCode = null;
                    this.WriteNewBenefits();
                }
                catch (CardServiceReadCardException)
                {
                    //NOP
                }
                catch (Exception pEx)
                {
                    throw pEx;
                }
                finally
                {
                    // Releases mouse movement within the currently active form
                    this._presenter.CallUnLockMouse();
                    // Cleared here as well, so an exception cannot leave writing blocked.
                    this._writeToBenefits = false;
                }
            }
        } //btnWriteToCard_Click

        /// <summary>
        /// Occurs when the user clicks the Write Offline button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnWriteOffline_Click(Object sender, EventArgs e)
        {
            // Same guard as Write to Card.
            if (this._writeToBenefits == false)
            {
                try
                {
                    // Locks mouse movement within the currently active form
                    this._presenter.CallLockMouse();

                    this.WriteRemoteBenefits();
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    this._presenter.CallUnLockMouse();

                    this._writeToBenefits = false;
                }
            }
        } //btnWriteOffline_Click

        /// <summary>
        /// Occurs when the user clicks the Transfer Benefits button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnTransferBenefits_Click(Object sender, EventArgs e)
        {
            // Once a transfer is attempted, the reissue choice is locked, even if validation then
            // stops the transfer.
            if (this.rdoReIssueCurrent.Visible == true)
            {
                this.rdoReIssueCurrent.Enabled = false;
                this.rdoReIssueOriginal.Enabled = false;
                this.cboOverrideReason.Enabled = false;
            }

            if (this._writeToBenefits == false)
            {
                try
                {
                    // Locks mouse movement within the currently active form
                    this._presenter.CallLockMouse();

                    this.TransferBenefits();
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    this._presenter.CallUnLockMouse();

                    this._writeToBenefits = false;
                }
            }
        } //btnTransferBenefits_Click

        /// <summary>
        /// Occurs when the user selectes the mailed checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void chkMailed_CheckedChanged(Object sender, EventArgs e)
        {
            // Mail options are hidden online, so there is nothing to update.
            if (this._presenter.IsOnline)
            {
                return;
            }

            if (this._writeRemoteAccessible == true)
            {
                // Write Remote is off while Mailed is checked.
                if (this.chkMailed.Checked == true)
                {
                    this.btnWriteRemote.Enabled = false;
                }
                else
                {
                    // Unchecking Mailed enables Write Remote only if writing to the card is also
                    // possible.
                    this.btnWriteRemote.Enabled = this.btnWriteToCard.Enabled && this._enableWriteRemote;
                }
            }

            // The reason is required exactly while Mailed is checked.
            this.extBase.SetRequired(this.lblMailedReason, this.chkMailed.Checked);
            this.DoValidation();
        } //chkMailed_CheckedChanged

        /// <summary>
        /// Occurs when the user selects one of the reissuance or override buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void rdoReIssueOriginal_CheckedChanged(Object sender, EventArgs e)
        {
            // Shared by rdoReIssueOriginal and rdoIssueOverride. It also runs when either one is
            // unchecked by choosing Current or Prorated. It is ignored until the screen has
            // loaded, so setting the defaults does not reload the view.
            if (this._screenLoaded == true)
            {
                this.extBase.SetRequired(this.lblOverrideReason, this.rdoReIssueOriginal.Checked);
                this.extBase.SetRequired(this.lblIssueReason, this.rdoIssueOverride.Checked);

                if (object.ReferenceEquals(sender, this.rdoIssueOverride))
                {
                    this.cboIssueReason.Enabled = this.rdoIssueOverride.Checked;
                    // Validation treats index 0 as no reason, so each new choice needs its reason
                    // picked again.
                    this.cboIssueReason.SelectedIndex = 0;
                }
                if (object.ReferenceEquals(sender, this.rdoReIssueOriginal))
                {
                    this.cboOverrideReason.Enabled = this.rdoReIssueOriginal.Checked;
                    this.cboOverrideReason.SelectedIndex = 0;

                    if (this.rdoReIssueOriginal.Checked == false)
                    {
                        // Leaving Original puts the presenter back on the current issuance.
                        this._presenter.SelectOriginalForPart = false;
                        this._presenter.SelectedCurrent = true;
                    }
                }

                this._presenter.LoadEBTView();

                this.DoValidation();
            }
        } //rdoReIssueOriginal_CheckedChanged

        /// <summary>
        /// Occurs when the user complies a selection of a reason from the drop down list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cboOverrideReason_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            this.DoValidation();
        } //cboOverrideReason_SelectionChangeCommitted

        /// <summary>
        /// Occurs when the user compiles a selection from the drop down control for Mail Reason
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cboReason_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            this.DoValidation();
        } //cboReason_SelectionChangeCommitted

        /// <summary>
        /// Occurs when a valid node is selected within the treeview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void treBenefits_AfterCheck(Object sender, TreeViewEventArgs e)
        {
            // Only package nodes have check boxes, so the node always holds a
            // cParticipantEBTIssuance. This handler also runs for automatic checks.
            var treeNode = ((WICFoodBenefitTreeview.TreeNode)e.Node);
            var issuedFood = (cParticipantEBTIssuance)(treeNode.Value);
            var issueDate = issuedFood.FirstUseDt.Value;

            if (e.Node.Checked == true)
            {
                this._presenter.AddToNewIssuances(issuedFood);
            }
            else 
            {
                this._presenter.AddToDeletedIssuances(issuedFood);
            }

            // During automatic marking, the caller sets the buttons itself.
            if (this._autoMarkingBenefits == false)
            {
                // Offline, writing also requires that the card has been read.
                this.btnWriteToCard.Enabled = this._enableWriteCard && !this._enableTransferBenefits && this._presenter.HasIssuancesToWrite && (this._presenter.IsOnline || (this._presenter.IsOffline && this._presenter.HasCardBeenRead));
            }

            if (e.Node.Text != issuedFood.TreeViewDescription)
            { // we need to do this here to account for validity column in the issuance selected
                this.treBenefits.BeginUpdate();
                e.Node.Text = issuedFood.TreeViewDescription;
                var participantNode = e.Node.Parent as WICFoodBenefitTreeview.TreeNode;
                if (participantNode != null && participantNode.Value is EBTParticipant)
                {
                    var participantValue = (EBTParticipant)participantNode.Value;
                    participantNode.Text = participantValue.TreeviewParticipantName;
                }
                this.treBenefits.EndUpdate();
            }

            this.DoValidation();
        } //treBenefits_AfterCheck

        /// <summary>
        /// Occurs AFTER the user <i>collapses</i> a node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void treBenefits_AfterCollapse(Object sender, TreeViewEventArgs e)
        {
            if (this._autoSelectedTreeNodes == false)
            {
                this.cboExpandToSee.SelectedIndex = 0; // Auto selected nodes so that 'see' always = 'get'.
            }
        } //treBenefits_AfterCollapse

        /// <summary>
        /// Occurs AFTER the user <i>expands</i> a node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void treBenefits_AfterExpand(Object sender, TreeViewEventArgs e)
        {
            if (this._autoSelectedTreeNodes == false)
            {
                this.cboExpandToSee.SelectedIndex = 0; // Auto selected nodes so that 'see' always = 'get'.
            }
        } //treBenefits_AfterExpand

        /// <summary>
        /// Occurs BEFORE a benefit is <i>checked</i>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void treBenefits_BeforeCheck(Object sender, TreeViewCancelEventArgs e)
        {
            if (this._autoMarkingBenefits == false)
            {
                // A remote (REMO) issuance may be unchecked by the user but never checked.
                // Automatic marking is exempt.
                if (((cParticipantEBTIssuance)((WICFoodBenefitTreeview.TreeNode)e.Node).Value).EBTIssueTypeCd == "REMO" && e.Node.Checked == false)
                {
                    e.Cancel = true;
                }
            }
        } //treBenefits_BeforeCheck

        /// <summary>
        /// Occurs BEFORE a node is <i>selected</i> (primarily to show benefit <i>value</i> popups, such as Participant demographics or EU Balances).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void treBenefits_BeforeSelect(Object sender, TreeViewCancelEventArgs e)
        {
            if (this._autoSelectedTreeNodes == false)
            {
                WICFoodBenefitTreeview.TreeNode theNode = null;
                theNode = ((WICFoodBenefitTreeview.TreeNode)e.Node);

                if (theNode != null)
                {
                    // Participant and preview nodes act as buttons. They open a popup and the
                    // selection is cancelled, so clicking the same node again opens the popup
                    // again. Other nodes select normally.
                    if (theNode.Category == ((Int32)BenefitLevelToSee.PARTICIPANT).ToString())
                    { // Selected a Participant node - - - show participant detail popup 
                        var participant = (EBTParticipant)(theNode.Value);

                        var previousAutoSelectedNodesVal = this._autoSelectedTreeNodes;
                        this._autoSelectedTreeNodes = true; // Avoids treeview getting forced back to where it was before popup was displayed (due to a SelectNode call)

                        this._presenter.CallParticipantPopup(participant.TheParticipant);

                        this._autoSelectedTreeNodes = previousAutoSelectedNodesVal;
                        e.Cancel = true;
                    }
                    else if (theNode.Category == ((Int32)BenefitLevelToSee.PREVIEW).ToString())
                    { // Selected a benefit preview node - - - show EU Balance to Issue detail popup and require user to write benefits
                        var prevAutoSelectedNodes = this._autoSelectedTreeNodes;
                        this._autoSelectedTreeNodes = true;

                        // WriteIssuance and the manual adjustment reason are read after the popup.
                        // They are cleared first, so a cancelled popup writes nothing.
                        this._presenter.WriteIssuance = false;
                        this.ManAdjustReasonCode = string.Empty;
                        this.ManAdjustReason = string.Empty;

                        this._presenter.CallEUBalanceToIssuePopup();

                        if (this._presenter.WriteIssuance == true)
                        {
                            try
                            {
                                this._presenter.CallLockMouse();

                                this.WriteNewBenefits();
                            }
                            catch (CardServiceReadCardException)
                            {
                                //NOP
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                            finally
                            {
                                this._presenter.CallUnLockMouse();
                            }
                        }
                        else
                        {
                            // If the write is declined, the balance-to-issue items are reset and
                            // the alerts refreshed.
                            this._presenter.ResetEuBalanceToIssueItems();
                            this._presenter.UpdateFoodBenefitAlerts();
                        }

                        this._autoSelectedTreeNodes = prevAutoSelectedNodes;
                        e.Cancel = true;
                    }
                }
            }
        } //treBenefits_BeforeSelect

        /// <summary>
        /// Occurs when the user selects a node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treBenefits_AfterSelect(Object sender, TreeViewEventArgs e)
        {
        } //treBenefits_AfterSelect

        /// <summary>
        /// Occurs when one of the expand/collapse group radio buttons on the window is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cboExpandToSee_SelectedValueChanged(Object sender, EventArgs e)
        {
            // Index 0 means no level was chosen, as after a manual expand or collapse, and leaves
            // the tree as it is.
            if (this.cboExpandToSee.SelectedIndex > 0 && this.treBenefits.Nodes.Count > 0)
            {
                this._autoSelectedTreeNodes = true;
                this.treBenefits.SelectNode(this.cboExpandToSee.SelectedValue.ToString());
                // SelectNode expands the tree to the chosen level. The selection is then cleared
                // so no node stays highlighted. The flag keeps BeforeSelect and the expand
                // handlers from reacting.
                this.treBenefits.SelectedNode = null;
                this._autoSelectedTreeNodes = false;
            }

            this.treBenefits.Refresh();
        } //cboExpandToSee_SelectedValueChanged

        public void trebenefits_Click(Object sender, EventArgs e)
        {
            this.treBenefits.Refresh();
        } //trebenefits_Click

        public void trebenefits_MouseUp(Object sender, MouseEventArgs e)
        {
            this.treBenefits.Refresh();
        } //trebenefits_MouseUp

        private void TreBenefits_MouseMove(Object sender, MouseEventArgs e)
        {
            bool IsOverObject = false;

            var theNode = treBenefits.GetNodeAt(new Point(e.X, e.Y)) as WICFoodBenefitTreeview.TreeNode;
            if (theNode != null && theNode.Category == ((Int32)BenefitLevelToSee.PREVIEW).ToString())
            {
                if (theNode.Bounds.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
                {
                    IsOverObject = true;
                }
            }

            if (IsOverObject)
            {
                if (this.treBenefits.Cursor != Cursors.Hand)
                {
                    this.treBenefits.Cursor = Cursors.Hand;
                }
            }
            else
            {
                if (this.treBenefits.Cursor != Cursors.Default)
                {
                    this.treBenefits.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Occurs when one of the issuance or participant screen radio buttons is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void rdoIssuance_CheckedChanged(Object sender, EventArgs e)
        {
            // Runs for both view radios, because checking Participant unchecks Issuance. The
            // reload rebuilds the tree in the chosen layout.
            this._autoSelectedTreeNodes = true;
            if (this._screenLoaded == true)
                this._presenter.LoadEBTView();
            this._autoSelectedTreeNodes = false;

            this.treBenefits.Refresh();
        } //rdoIssuance_CheckedChanged

        /// <summary>
        /// Occurs when the user clicks the Adjust Benefits button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnAdjustBenefits_Click(Object sender, EventArgs e)
        {
            this._presenter.AutoReload = true; // Set to load last action taken
            this._presenter.LoadEBTView();
        } //btnAdjustBenefits_Click

        #endregion

        private void SuspendIssuanceUpdate()
        {
            // Changes left from the previous suspension are dropped here. Restarting never clears
            // the dictionary.
            this._storedIssuanceChanges.Clear();
            this._suspendIssuanceUpdate = true;
        } //SuspendIssuanceUpdate

        private void RestartIssuanceUpdate()
        {
            // The flag is cleared before the replay so that IssuanceChanged calls UpdatePreview.
            // With the flag still set, it would write back into the dictionary being enumerated,
            // and the loop would throw.
            this._suspendIssuanceUpdate = false;
            foreach (var storedIssuance in this._storedIssuanceChanges.Keys)
            {
                var wasAdded = this._storedIssuanceChanges[storedIssuance];
                this.IssuanceChanged(storedIssuance, wasAdded);
            }
        } //RestartIssuanceUpdate

        // Nested Types
        private enum BenefitLevelToSee
        {
            /// <summary>
            /// These numbers serve as tree node categories. Padded with THREE_SPACES, they also
            /// serve as the Expand to See code values (PACKAGE gives "3   "). Renumbering breaks
            /// both.
            /// </summary>
            ISSUANCE = 1,
            PARTICIPANT = 2,
            PACKAGE = 3,
            FI = 4,
            FOOD_ITEMS = 5,
            PREVIEW = 6,
            PREVIEW_ITEMS = 7,
            TRANSFER = 8,
            TRANSFER_ITEMS = 9,
            TRANSFER_NOITEMSMSG = 10
        } //BenefitLevelToSee

        /// <summary>
        /// Online mode issues directly, so reading, transferring and remote writing are hidden.
        /// Offline mode has no Adjust Benefits.
        /// </summary>
        private void InitializeButtons()
        {
            if (this._presenter.IsOnline == true)
            {
                this.btnWriteToCard.Text = "&Issue Benefits";
                this.btnTransferBenefits.Visible = false;
                this.btnReadCard.Visible = false;
                this.btnWriteRemote.Visible = false;
            }
            else
            {
                this.btnAdjustBenefits.Visible = false;
            }
        } //InitializeButtons

        /// <summary>
        /// Calls the presenter to Transfer the benefits.
        /// </summary>
        private void TransferBenefits()
        {
            this._writeToBenefits = true;
            // Unlike a write, a transfer does not require selected issuances.
            if (this.MailBoxCheckedOK() == true && this.OverrideBoxCheckedOK() == true)
            {
                this._presenter.IssueBenefits(true);
                this._presenter.LoadEBTView();
            }
            this._writeToBenefits = false;
        }

        private bool WriteNewBenefits()
        {
            var tmpIsWritten = true;

            this._writeToBenefits = true;
            // && short-circuits, so only the first failing check shows its message.
            if (this.MailBoxCheckedOK() == true && this.OverrideBoxCheckedOK() == true && this.BenefitsSelectedOK() == true)
            {
                this._presenter.IssueBenefits(false);
                // Clears the reload flag set by Adjust Benefits once the benefits are issued.
                this._presenter.AutoReload = false;
                this._presenter.LoadEBTView();
                // After the reload, the proration groups and the unsent-benefit state are set
                // again.
                this.FormatProrationButtons();
                this.CheckForUnsentBenefits();
            }
            else
            {
                tmpIsWritten = false;
            }
            this._writeToBenefits = false;

            return tmpIsWritten;
        }

        private bool WriteRemoteBenefits()
        {
            var tmpIsWritten = true;

            this._writeToBenefits = true;
            // There is no mail check here, because Write Remote is disabled while Mailed is
            // checked.
            if (this.OverrideBoxCheckedOK() == true)
            {
                if (this.BenefitsSelectedOK() == true)
                {
                    // Benefits are sent only when the user answers Yes to message 10127.
                    var tmpResult = this._presenter.ShowQuestionMessagebox(10127, null);

                    switch (tmpResult)
                    {
                        case DialogResult.Yes:
                            this._presenter.IssueBenefits(remote: true);
                            this._presenter.LoadEBTView();
                            break;
                        case DialogResult.No:
                            break;
                    }
                }
            }
            else
            {
                tmpIsWritten = false;
            }
            this._writeToBenefits = false;

            return tmpIsWritten;
        }

        private bool MailBoxCheckedOK()
        {
            var tmpIsOk = true;

            // SelectedIndex 0 or -1 counts as no reason. The field name fills the placeholder of
            // message 9001.
            if (this._presenter.IsOffline && this.chkMailed.Checked == true && this.cboReason.SelectedIndex <= 0)
            {
                var tmpLists = new List<string>();
                tmpLists.Add("Mailed Reason Code");

                this._presenter.ShowErrorMessagebox(9001, tmpLists);
                tmpIsOk = false;
            }

            return tmpIsOk;
        }

        private bool OverrideBoxCheckedOK()
        {
            var tmpIsOk = true;
            // Without proration, the reason checks are skipped. This is why FormatInitialView can
            // check Override without a reason.
            if (this._presenter.FIProrateAllowed == true)
            {
                if (this.rdoReIssueOriginal.Checked == true && this.cboOverrideReason.SelectedIndex <= 0 && this._presenter.EnableReIssueReason == true)
                {
                    var tmpLists = new List<string>();
                    tmpLists.Add("Original Reason");

                    this._presenter.ShowErrorMessagebox(9001, tmpLists);
                    tmpIsOk = false;
                }
                // Both checks run, so both messages can appear.
                if (this.rdoIssueOverride.Checked == true && this.cboIssueReason.SelectedIndex <= 0)
                {
                    var tmpLists = new List<string>();
                    tmpLists.Add("Override Reason");

                    this._presenter.ShowErrorMessagebox(9001, tmpLists);
                    tmpIsOk = false;
                }
            }
            return tmpIsOk;
        }

        private bool BenefitsSelectedOK()
        {
            var tmpIsOk = true;

            if (!this._presenter.HasIssuancesToWrite)
            {
                var tmpLists = new List<string>();
                tmpLists.Add("Economic Unit");

                this._presenter.ShowErrorMessagebox(10223, tmpLists);
                tmpIsOk = false;
            }

            return tmpIsOk;
        }

        /// <summary>
        /// Applies the same rules as the write checks, but without message boxes. A missing
        /// issuance selection also counts as an error. The outcome is shown through
        /// ShowScreenErrors.
        /// </summary>
        private bool DoValidation()
        {
            var tmpOk = true;
            var tmpProrationOk = true;
            var tmpIssuanceOk = true;
            var tmpMailOk = true;
            var tmpHasEBTIssuances = false;
            
            if (this._presenter.FIProrateAllowed == true && this.rdoReIssueOriginal.Checked == true &&
                this.cboOverrideReason.SelectedIndex <= 0 && this._presenter.EnableReIssueReason == true)
            {
                tmpProrationOk = false;
                tmpOk = false;
            }
            if (this._presenter.FIProrateAllowed == true && this.rdoIssueOverride.Checked == true &&
                this.cboIssueReason.SelectedIndex <= 0)
            {
                tmpIssuanceOk = false;
                tmpOk = false;
            }
            if (!this._presenter.IsOnline &&
                this.chkMailed.Checked == true && this.cboReason.SelectedIndex <= 0)
            {
                tmpMailOk = false;
                tmpOk = false;
            }

            tmpHasEBTIssuances = this._presenter.HasIssuancesToWrite;
            if (tmpHasEBTIssuances == false)
            {
                tmpOk = false;
            }

            this._presenter.ShowScreenErrors(tmpIssuanceOk, tmpProrationOk, tmpMailOk, tmpHasEBTIssuances);

            return tmpOk;
        }

        /// <summary>
        /// Builds the two layouts. The top group names match the MappingName set in
        /// BindEBTTreeview, and each Relation names the list that holds the next level. Only the
        /// package level has check boxes, which the check handlers rely on.
        /// </summary>
        private void InitializeTreeview()
        {
            var groups = new TreeViewGroupCollection();

            // Issuance view: issuance month -> participant -> package -> food items
            var issuanceGroup = new TreeViewGroup();
            issuanceGroup.Name = "EBTBenefitIssuance";
            issuanceGroup.Category = ((Int32)BenefitLevelToSee.ISSUANCE).ToString();
            issuanceGroup.CheckBox = false;
            issuanceGroup.Font = this.Font;
            issuanceGroup.foreColor = this.ForeColor;
            issuanceGroup.DisplayMember = "IssuancePeriod";
            issuanceGroup.ValueMember = "IssuanceMonth";

            var participantGroup = new TreeViewGroup();
            participantGroup.Name = "EBTParticipant";
            participantGroup.Category = ((Int32)BenefitLevelToSee.PARTICIPANT).ToString();
            participantGroup.CheckBox = false;
            participantGroup.Font = this.Font;
            participantGroup.foreColor = Color.Blue;
            participantGroup.DisplayMember = "TreeviewParticipantName";
            participantGroup.ValueMember = "ID";
            issuanceGroup.Groups.Add(participantGroup);

            var participantsRelation = new Relation();
            participantsRelation.Name = "Participants";
            participantsRelation.Category = ((Int32)BenefitLevelToSee.PARTICIPANT).ToString();
            issuanceGroup.Relations.Add(participantsRelation);

            var packageGroup = new TreeViewGroup();
            packageGroup.Name = "cParticipantEBTIssuance";
            packageGroup.Category = ((Int32)BenefitLevelToSee.PACKAGE).ToString();
            packageGroup.CheckBox = true;
            packageGroup.Font = this.Font;
            packageGroup.foreColor = Color.Blue;
            packageGroup.DisplayMember = "TreeViewDescription";
            packageGroup.ValueMember = "ID";
            participantGroup.Groups.Add(packageGroup);

            var packagesRelation = new Relation();
            packagesRelation.Name = "Packages";
            packagesRelation.Category = ((Int32)BenefitLevelToSee.PACKAGE).ToString();
            participantGroup.Relations.Add(packagesRelation);

            var foodItemsGroup = new TreeViewGroup();
            foodItemsGroup.Name = "FIFoodQty";
            foodItemsGroup.Category = ((Int32)BenefitLevelToSee.FOOD_ITEMS).ToString();
            foodItemsGroup.CheckBox = false;
            foodItemsGroup.Font = this.Font;
            foodItemsGroup.foreColor = this.ForeColor;
            foodItemsGroup.DisplayMember = "EBTDescription";
            foodItemsGroup.ValueMember = "ContainerID";
            packageGroup.Groups.Add(foodItemsGroup);

            var foodItemsRelation = new Relation();
            foodItemsRelation.Name = "FoodItems";
            foodItemsRelation.Category = ((Int32)BenefitLevelToSee.FOOD_ITEMS).ToString();
            packageGroup.Relations.Add(foodItemsRelation);

            groups.Add(issuanceGroup);

            // The participant view works the same, but nests the issuances within the participant rather than the other way around
            var participantTopGroup = new TreeViewGroup();
            participantTopGroup.Name = "EBTParticipant";
            participantTopGroup.Category = ((Int32)BenefitLevelToSee.PARTICIPANT).ToString();
            participantTopGroup.CheckBox = false;
            participantTopGroup.Font = this.Font;
            participantTopGroup.foreColor = Color.Blue;
            participantTopGroup.DisplayMember = "TreeviewParticipantName";
            participantTopGroup.ValueMember = "ID";

            // The participant layout builds its own group objects for the same levels.
            var issuanceChildGroup = new TreeViewGroup();
            issuanceChildGroup.Name = "EBTBenefitIssuance";
            issuanceChildGroup.Category = ((Int32)BenefitLevelToSee.ISSUANCE).ToString();
            issuanceChildGroup.CheckBox = false;
            issuanceChildGroup.Font = this.Font;
            issuanceChildGroup.foreColor = this.ForeColor;
            issuanceChildGroup.DisplayMember = "IssuancePeriod";
            issuanceChildGroup.ValueMember = "IssuanceMonth";
            participantTopGroup.Groups.Add(issuanceChildGroup);

            var issuancesRelation = new Relation();
            issuancesRelation.Name = "Issuances";
            issuancesRelation.Category = ((Int32)BenefitLevelToSee.ISSUANCE).ToString();
            participantTopGroup.Relations.Add(issuancesRelation);

            packageGroup = new TreeViewGroup();
            packageGroup.Name = "cParticipantEBTIssuance";
            packageGroup.Category = ((Int32)BenefitLevelToSee.PACKAGE).ToString();
            packageGroup.CheckBox = true;
            packageGroup.Font = this.Font;
            packageGroup.foreColor = Color.Blue;
            packageGroup.DisplayMember = "TreeViewDescription";
            packageGroup.ValueMember = "ID";
            issuanceChildGroup.Groups.Add(packageGroup);

            packagesRelation = new Relation();
            packagesRelation.Name = "Packages";
            packagesRelation.Category = ((Int32)BenefitLevelToSee.PACKAGE).ToString();
            issuanceChildGroup.Relations.Add(packagesRelation);

            foodItemsGroup = new TreeViewGroup();
            foodItemsGroup.Name = "FIFoodQty";
            foodItemsGroup.Category = ((Int32)BenefitLevelToSee.FOOD_ITEMS).ToString();
            foodItemsGroup.CheckBox = false;
            foodItemsGroup.Font = this.Font;
            foodItemsGroup.foreColor = this.ForeColor;
            foodItemsGroup.DisplayMember = "EBTDescription";
            foodItemsGroup.ValueMember = "ContainerID";
            packageGroup.Groups.Add(foodItemsGroup);

            foodItemsRelation = new Relation();
            foodItemsRelation.Name = "FoodItems";
            foodItemsRelation.Category = ((Int32)BenefitLevelToSee.FOOD_ITEMS).ToString();
            packageGroup.Relations.Add(foodItemsRelation);

            groups.Add(participantTopGroup);

            this.treBenefits.Groups = groups;
        } //InitializeTreeview

        public void BindEBTTreeview()
        {
            // Held true while rebinding, so the expand and select handlers ignore the tree being
            // rebuilt.
            this._autoSelectedTreeNodes = true;

            // Empty the treeview
            this.treBenefits.DataBindings.Clear();
            if (this.treBenefits.Nodes != null && this.treBenefits.Nodes.Count > 0)
            {
                this.treBenefits.Nodes.Clear();
            }

            // Refill it, either participant view or issuance view
            if (this.rdoParticipant.Checked == false)
            {
                ClientList<EBTBenefitIssuance> tmpIssuances = this._presenter.GetBenefitsFormattedForIssuance();

                this.treBenefits.MappingName = "EBTBenefitIssuance";
                this.treBenefits.DataSource = tmpIssuances;

                // Both layouts open at package level.
                this.cboExpandToSee.SelectedValue = ((Int32)BenefitLevelToSee.PACKAGE).ToString() + THREE_SPACES;

            }
            else
            {
                ClientList<EBTParticipant> tmpParticipants = this._presenter.GetBenefitsFormattedForParticipant();

                this.treBenefits.MappingName = "EBTParticipant";
                this.treBenefits.DataSource = tmpParticipants;

                this.cboExpandToSee.SelectedValue = ((Int32)BenefitLevelToSee.PACKAGE).ToString() + THREE_SPACES;
            }

            // show active card info
            if (this._presenter.SelectedIncomeFamily != null)
            {
                if (this._presenter.EUCurrentActiveCard == null)
                {
                    this.lblActiveCardValue.Text = String.Empty;
                }
                else
                {
                    this.lblActiveCardValue.Text = this._presenter.EUCurrentActiveCard.DisplayCardNr;
                }

                // show hot card info
                if (this._presenter.EUCurrentHotCard == null)
                {
                    this.lblHotCardValue.Text = String.Empty;
                }
                else
                {
                    this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                }
                // With no card on record, both fields are blank, whatever was set above.
                if (this._presenter.SelectedIncomeFamily.cEBTCardList.Count == 0)
                {
                    this.lblActiveCardValue.Text = string.Empty;
                    this.lblHotCardValue.Text = string.Empty;
                }
                else if (this._presenter.SelectedIncomeFamily.cEBTCardList.Count == 1)
                {
                    //1. if the single card is the active card, show only the active card number
                    //   in the Active Card: textbox and show nothing in the Hot Card: textbox
                    //2. if the single card is the hot card and is not going to be activated in 2 weeks,
                    //   show only the hot card number in the Hot Card:textbox and show nothing in
                    //   the Active Card: textbox.
                    //3. if you are online and the hot card is active (today's date is between starting issue date and 
                    //   cycle end date)
                    //4  if you are offline and the hot card is today's date is between hot card date and 
                    //   and hot card date + 2 weeks.
                    if (this._presenter.IsOnline)
                    {
                        if ((this._presenter.EUCurrentActiveCard != null && (this._presenter.EUCurrentActiveCard.IsAnActiveCard)))
                        {
                            this.lblActiveCardValue.Text = this._presenter.EUCurrentActiveCard.DisplayCardNr;
                            this.lblHotCardValue.Text = string.Empty;
                        }
                        else if ((this._presenter.EUCurrentHotCard != null))
                        {
                            this.lblActiveCardValue.Text = string.Empty;
                            this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                        }
                    }
                    else
                    {
                        if ((this._presenter.EUCurrentActiveCard != null && (this._presenter.EUCurrentActiveCard.IsAnActiveCard)))
                        {
                            this.lblActiveCardValue.Text = this._presenter.EUCurrentActiveCard.DisplayCardNr;
                            this.lblHotCardValue.Text = string.Empty;
                        }
                        else
                        {
                            this.lblActiveCardValue.Text = string.Empty;
                            if (this._presenter.EUCurrentActiveCard != null &&
                                this._presenter.EUCurrentActiveCard.IsACurrentHotCard)
                            {
                                // Offline, an active card that is also a current hot card counts
                                // as active while the hot-carded date is still ahead. The hot card
                                // number is then shown as the active one.
                                if (this._presenter.EUCurrentHotCard != null &&
                                    (this._presenter.EUCurrentHotCard.HotCardedDate > DateTime.Now))
                                {
                                    this.lblActiveCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                                    this.lblHotCardValue.Text = string.Empty;
                                }
                                else if (this._presenter.EUCurrentHotCard != null)
                                {
                                    this.lblActiveCardValue.Text = string.Empty;
                                    this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                                }
                            }
                        }
                    }
                }
                else if (this._presenter.SelectedIncomeFamily.cEBTCardList.Count > 1)
                {
                    //1. if there are two cards, the active card is in the Active Card: text box 
                    //   and the hot card is in the Hot Card: text box
                    //2) if there is the current card which is also a hot card (today's date is the
                    //   same or after the hot_date), they are displayed both in the Active Card: text box.
                    //   if there is another card, which is a hot card for the furture 2 week period,
                    //   it is displayed in the Hot Card: text box.
                    if (this._presenter.IsOnline)
                    {
                        //when online
                        if ((this._presenter.EUCurrentActiveCard != null && (this._presenter.EUCurrentActiveCard.IsAnActiveCard)))
                        {
                            this.lblActiveCardValue.Text = this._presenter.EUCurrentActiveCard.DisplayCardNr;
                        }
                        else
                        {
                            this.lblActiveCardValue.Text = string.Empty;
                        }

                        if ((this._presenter.EUCurrentHotCard != null))
                        {
                            this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                        }
                    }
                    else if (this._presenter.EUCurrentActiveCard != null && (this._presenter.EUCurrentActiveCard.IsAnActiveCard))
                    {
                        this.lblActiveCardValue.Text = this._presenter.EUCurrentActiveCard.DisplayCardNr;
                        if (this._presenter.EUCurrentActiveCard.IsAHotCard)
                        {
                            // When the list has more than one entry, the second is shown. With
                            // exactly one, the hot field stays blank. A null list leaves the field
                            // unchanged.
                            var tmpHotcards = this._presenter.SelectedIncomeFamily.SortedHotCardList;
                            if (tmpHotcards != null)
                            {
                                if (tmpHotcards.Count == 1)
                                {
                                    this.lblHotCardValue.Text = string.Empty;
                                }
                                else
                                {
                                    this.lblHotCardValue.Text = tmpHotcards[1].DisplayCardNr;
                                }
                            }
                        }
                        else if (this._presenter.EUCurrentHotCard != null)
                        {
                            this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                        }
                        else
                        {
                            this.lblHotCardValue.Text = string.Empty;
                        }
                    }
                    else
                    {
                        this.lblActiveCardValue.Text = string.Empty;

                        if (this._presenter.EUCurrentActiveCard != null &&
                        this._presenter.EUCurrentActiveCard.IsACurrentHotCard)
                        {
                            if (this._presenter.EUCurrentHotCard != null &&
                                (this._presenter.EUCurrentHotCard.HotCardedDate > DateTime.Now))
                            {
                                this.lblActiveCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                                this.lblHotCardValue.Text = string.Empty;
                            }
                            else if (this._presenter.EUCurrentHotCard != null)
                            {
                                this.lblActiveCardValue.Text = string.Empty;
                                this.lblHotCardValue.Text = this._presenter.EUCurrentHotCard.DisplayCardNr;
                            }
                        }
                    }
                }
            }
            else
            {
                this.lblActiveCardValue.Text = string.Empty;
                this.lblHotCardValue.Text = string.Empty;
            }

            this.treBenefits.Refresh();

            this._autoSelectedTreeNodes = false;
        }

        /// <summary>
        /// Refreshes the values in the 'preview benefits after write' node 
        /// after making a change to an issuance.
        /// </summary>
        /// <param name="issuance"></param>
        /// <param name="wasAdded"></param>
        public void IssuanceChanged(cParticipantEBTIssuance issuance, bool wasAdded)
        {
            //While updates are suspended, changes are stored so that the preview
            //is rebuilt only once per issuance when updates restart
            if (issuance.FirstUseDt.HasValue && issuance.LastUseDt.HasValue)
            {
                // Only issuances with both use dates reach this point. While updates are
                // suspended, the change waits for RestartIssuanceUpdate.
                if (this._suspendIssuanceUpdate)
                {
                    // The dictionary is keyed by issuance, so only the last change to each one is
                    // kept. Checking and then unchecking the same package while suspended replays
                    // just the uncheck, and each preview is rebuilt once.
                    if (this._storedIssuanceChanges.ContainsKey(issuance))
                    {
                        this._storedIssuanceChanges.Remove(issuance);
                    }
                    this._storedIssuanceChanges.Add(issuance, wasAdded);
                }
                else { 
                    // get the month to update from the issuance
                    this.UpdatePreview(issuance.FirstUseDt.Value.Date, issuance.LastUseDt.Value.Date);
                }
            }
        } //IssuanceChanged

        public void UpdatePreviewAfterRead()
        {
            // Builds one preview for each period with items to issue.
            foreach(var valuesCombo in this._presenter.ItemsToIssue.Keys)
            {
                this.UpdatePreview(valuesCombo.FirstDate, valuesCombo.LastDate);
            }
        }

        /// <summary>
        /// Rebuilds the balance-to-issue preview of the month that starts at firstDate. Only in the
        /// issuance layout.
        /// </summary>
        public void UpdatePreview(DateTime firstDate, DateTime lastDate)
        {
            if (!this.rdoParticipant.Checked) // the relationships are different in Participant mode
            {
                // && binds tighter than ||. Offline, a preview needs only the edit right and a
                // read card. Online, it also needs an active card and no unsent benefits.
                if (this._canEdit == true && (this._presenter.IsOnline && this._presenter.EUCurrentActiveCard != null && !this._presenter.DoesEUHaveUnsentBenefits(true) || this._presenter.IsOffline))
                {
                    if (this._presenter.HasCardBeenRead)
                    {
                        // The month is matched on the date part of its FDTU, so firstDate must be
                        // a date with no time part.
                        WICFoodBenefitTreeview.TreeNode theMonth = this.treBenefits.Nodes.Cast<WICFoodBenefitTreeview.TreeNode>().Where(node => node.Category == ((Int32)BenefitLevelToSee.ISSUANCE).ToString() && ((EBTBenefitIssuance)node.Value).FDTU.Date == firstDate).FirstOrDefault();
                        if (theMonth != null)
                        {
                            this.treBenefits.BeginUpdate();
                            bool preExpanded = false;

                            if (theMonth.Nodes.Count > 0)
                            {
                                var firstNode = theMonth.Nodes[0] as WICFoodBenefitTreeview.TreeNode;
                                // The preview node is always the first child of its month, so it
                                // is found and replaced at index 0. Its expanded state carries
                                // over to the rebuilt node.
                                if (firstNode.Category == ((Int32)BenefitLevelToSee.PREVIEW).ToString())
                                { // Remove the existing preview node before rebuilding it
                                    preExpanded = theMonth.Nodes[0].IsExpanded;
                                    theMonth.Nodes.RemoveAt(0);
                                }
                            }
                            var keyVal = new IssuanceDates(firstDate, lastDate);
                            Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> ebtIssueItems = this._presenter.EUBalanceToIssueItems;
                            if (ebtIssueItems.ContainsKey(keyVal))
                            {
                                // get issuance items
                                ClientList<EUBalanceToIssueItem> theItems = ebtIssueItems[keyVal];
                                // An item with a zero new quantity is shown only when all of it
                                // has been removed.
                                var issuanceSet = theItems.FindAll(popItem => (popItem.BaseItem.NewQuantity > 0 || popItem.HasAllBeenRemoved)).ConvertAll(euitem => euitem.BaseItem);

                                // When no item has a new quantity or a full removal, the month has
                                // no preview node, because the old one was already removed above.
                                if (issuanceSet.Count > 0)
                                {
                                    // create the node
                                    var preMonthNode = new WICFoodBenefitTreeview.TreeNode("PREVIEW BALANCE-TO-ISSUE", theItems, ((Int32)BenefitLevelToSee.PREVIEW), new Font(this.Font, FontStyle.Underline), Color.Blue, false);

                                    // put items in the node
                                    foreach (var theItem in issuanceSet)
                                    {
                                        var itmNode = new WICFoodBenefitTreeview.TreeNode(theItem.FullDescriptionWithNewQuantity, theItem, ((Int32)BenefitLevelToSee.PREVIEW_ITEMS), this.Font, this.ForeColor, false); // No selection allowed - - - item displayed is NOT the item selected, and attributes of this child node cannot be edited
                                        preMonthNode.Nodes.Add(itmNode);
                                    }

                                    // now insert this preview node into the month's node tree
                                    theMonth.Nodes.Insert(0, preMonthNode);

                                    if (preExpanded == true)
                                    {
                                        preMonthNode.Expand();
                                    }
                                }
                            }

                            this.treBenefits.EndUpdate();
                        }
                    }
                }
            }
        } //UpdatePreview

        /// <summary>
        /// Rebuilds the transfer node of the month whose FDTU date is firstDate.
        /// </summary>
        public void UpdateTransfer(DateTime firstDate)
        {
            if (!this.rdoParticipant.Checked)
            {
                WICFoodBenefitTreeview.TreeNode theMonth = this.treBenefits.Nodes.Cast<WICFoodBenefitTreeview.TreeNode>().Where(node => node.Category == ((Int32)BenefitLevelToSee.ISSUANCE).ToString() && ((EBTBenefitIssuance)node.Value).FDTU.Date == firstDate).FirstOrDefault();
                if (theMonth != null)
                {
                    this.treBenefits.BeginUpdate();
                    // Starts true so that a transfer node shown for the first time is expanded.
                    // After that, the node keeps whatever expansion the user left.
                    bool prePidExpanded = true;

                    if (theMonth.Nodes.Count > 0)
                    {
                        var firstNode = theMonth.Nodes[0] as WICFoodBenefitTreeview.TreeNode;
                        if (firstNode.Category == ((Int32)BenefitLevelToSee.TRANSFER).ToString())
                        {
                            prePidExpanded = theMonth.Nodes[0].IsExpanded;
                            theMonth.Nodes.RemoveAt(0);
                        }
                    }

                    Dictionary<IssuanceDates, ClientList<IssuanceItem>> ebtIssueItems = this._presenter.DisplayItemsToTransfer;
                    // Transfer items are keyed on the first date alone.
                    var keyVal = new IssuanceDates(firstDate);
                    if (ebtIssueItems == null && this._presenter.IsPendingTransfer(firstDate))
                    {
                        // When a transfer is pending but there are no transfer items yet, the
                        // month is emptied.
                        theMonth.Nodes.Clear();
                    }
                    else if (ebtIssueItems.ContainsKey(keyVal))
                    {
                        var theItems = ebtIssueItems[keyVal];
                        var issuanceSet = theItems.OrderBy(ii => ii.Category).ThenBy(ii => ii.SubCategory).ToList();

                        // A month with a transfer shows only the transfer node. Its participant
                        // nodes are removed.
                        theMonth.Nodes.Clear();
                        var pidNode = new WICFoodBenefitTreeview.TreeNode(TRANSFER_NODE_TEXT, issuanceSet, ((Int32)BenefitLevelToSee.TRANSFER), this.Font, Color.Blue, false);
                        if (issuanceSet.Count == 0)
                        {
                            // An empty transfer still gets a node, with a note that no food items
                            // are needed.
                            var itmNode = new WICFoodBenefitTreeview.TreeNode("No food items required for transfer", null, ((Int32)BenefitLevelToSee.TRANSFER_ITEMS), new Font(this.Font, FontStyle.Italic), this.ForeColor, false); // No selection allowed - - - item displayed is NOT the item selected, and attributes of this child node cannot be edited
                            pidNode.Nodes.Add(itmNode);
                        }
                        else
                        {
                            foreach (var theItem in issuanceSet)
                            {
                                var itmNode = new WICFoodBenefitTreeview.TreeNode(theItem.FullDescriptionWithNewQuantity, theItem, ((Int32)BenefitLevelToSee.TRANSFER_ITEMS), this.Font, this.ForeColor, false); // No selection allowed - - - item displayed is NOT the item selected, and attributes of this child node cannot be edited
                                pidNode.Nodes.Add(itmNode);
                            }
                        }

                        //insert the transfer node as the first node of the month
                        theMonth.Nodes.Insert(0, pidNode);

                        if (prePidExpanded == true)
                        {
                            pidNode.Expand();
                            pidNode.EnsureVisible();
                        }
                    }

                    //if there are no items to transfer for current month node there will not be a transfer node
                    this.treBenefits.EndUpdate();
                }
            }
        } //UpdateTransfer

        private void MarkBenefitsDisabled()
        {
            foreach (WICFoodBenefitTreeview.TreeNode theIssuanceNode in this.treBenefits.get_CategoricalNodes(((Int32)BenefitLevelToSee.PACKAGE).ToString()))
            {
                // Only what differs is changed, so nodes already unchecked raise no check events.
                if (theIssuanceNode.Enabled)
                {
                    theIssuanceNode.Enabled = false;
                }
                if (theIssuanceNode.Checked)
                {
                    theIssuanceNode.Checked = false;
                }
            }
        }

        /// <summary>
        /// With dontMark false (the default), this resets the view and checks every new issuance
        /// that may be issued. With dontMark true it changes nothing and only reports whether such
        /// an issuance exists. Returns true when at least one package node is enabled, or would be.
        /// </summary>
        private bool MarkNewBenefitsEnabled(bool dontMark = false)
        {
            //default return value is false
            var hasEnabledValues = false;

            if (dontMark == false)
            {
                this._autoMarkingBenefits = true;
                this.ResetNodes();
            }

            // Mark new Benefits as editable or not
            var arrayIssuanceNode = this.treBenefits.get_CategoricalNodes(((Int32)BenefitLevelToSee.PACKAGE).ToString());

            bool emptyBenefitListValid = true;

            foreach (WICFoodBenefitTreeview.TreeNode theIssuanceNode in arrayIssuanceNode)
            {
                var theIssuance = ((cParticipantEBTIssuance)(theIssuanceNode.Value));
                // A package can be marked only if it is not saved yet and stays within the food
                // rule amount. Saved issuances always end up disabled and unchecked here.
                var shouldBeEnabled = ((cWICBusinessObject)theIssuance).isNew && theIssuance.FoodRuleAmtExceeded == false;

                if (dontMark == false)
                {
                    if (theIssuanceNode.Enabled != shouldBeEnabled)
                    {
                        theIssuanceNode.Enabled = shouldBeEnabled;
                    }

                    //Do not check remote benefits on auto mark.
                    if (((cParticipantEBTIssuance)(theIssuanceNode.Value)).EBTIssueTypeCd == "REMO")
                    {
                        // Setting true and then false leaves a remote issuance unchecked on every
                        // auto mark, whatever its state before. _autoMarkingBenefits keeps
                        // BeforeCheck from cancelling the first step.
                        theIssuanceNode.Checked = true;
                        theIssuanceNode.Checked = false;
                    }
                    else if (theIssuanceNode.Checked != shouldBeEnabled)
                    {
                        theIssuanceNode.Checked = shouldBeEnabled;
                    }

                    if (theIssuanceNode.Enabled)
                    {
                        hasEnabledValues = true;
                        if (theIssuanceNode.IsVisible == false)
                        {
                            theIssuanceNode.EnsureVisible();
                        }
                    }
                    else
                    {
                        emptyBenefitListValid = false;
                    }
                }
                else if (shouldBeEnabled == true)
                {
                    //return if there is enabled new benefits, if we are not selecting them 
                    hasEnabledValues = true;
                }
            }

            // If every package node is enabled, or there are none, the tree expands to package
            // level. A single disabled node leaves it at the issuance level that ResetNodes chose.
            if (emptyBenefitListValid == true && dontMark == false)
            {
                this.cboExpandToSee.SelectedValue = ((Int32)BenefitLevelToSee.PACKAGE).ToString() + THREE_SPACES;
            }

            if (dontMark == false)
            {
                this._autoMarkingBenefits = false;
            }

            return hasEnabledValues;
        } //MarkNewBenefitsEnabled

        private bool FindRemovableFood()
        {
            var tmpFirstNewMonth = new DateTime(Microsoft.VisualBasic.DateAndTime.Today.Year, Microsoft.VisualBasic.DateAndTime.Today.Month, 1);

            foreach (WICFoodBenefitTreeview.TreeNode theIssuanceNode in this.treBenefits.get_CategoricalNodes(((Int32)BenefitLevelToSee.PACKAGE).ToString()))
            {
                var theIssuance = ((cParticipantEBTIssuance)(theIssuanceNode.Value));
                var hasExisting = (((cWICBusinessObject)theIssuance).isNew == false) && theIssuance.FirstUseDt.Value.Date >= tmpFirstNewMonth.Date;
                if (hasExisting == true)
                {
                    return hasExisting;
                }
            }

            return false;
        }

        /// <summary>
        /// Tags each month with a pending transfer and builds its transfer node. Returns true when
        /// any month has one.
        /// </summary>
        private bool MarkPendingTransferIssuances()
        {
            var hasPendingTransfers = false;
            foreach (WICFoodBenefitTreeview.TreeNode monthNode in this.treBenefits.get_CategoricalNodes(((Int32)BenefitLevelToSee.ISSUANCE).ToString()))
            {
                var tmpMonthValue = ((EBTBenefitIssuance)monthNode.Value);
                var isTransferPeriod = this._presenter.IsPendingTransfer(tmpMonthValue.FDTU);
                if (isTransferPeriod)
                {
                    // The Contains checks add " (Transfer)" to the bound item and the node text
                    // only once, however often this runs on the same tree.
                    if (!tmpMonthValue.IssuancePeriod.Contains(TRANSFER_TEXT))
                    {
                        tmpMonthValue.IssuancePeriod += TRANSFER_TEXT;
                    }
                    if (!monthNode.Text.Contains(TRANSFER_TEXT))
                    {
                        monthNode.Text += TRANSFER_TEXT;
                    }
                    hasPendingTransfers = true;

                    this.UpdateTransfer(tmpMonthValue.FDTU);
                }
            }
            return hasPendingTransfers;
        }

        /// <summary>
        /// Resets the expand view to the issuance level and reselects the nodes for it.
        /// </summary>
        private void ResetNodes()
        {
            // Set before SelectNode, which reads the level from this combo.
            this.cboExpandToSee.SelectedValue = ((Int32)BenefitLevelToSee.ISSUANCE).ToString() + THREE_SPACES;
            if (this.treBenefits.Nodes.Count > 0)
            {
                this._autoSelectedTreeNodes = true;
                this.treBenefits.SelectNode(Convert.ToString(this.cboExpandToSee.SelectedValue));
                this._autoSelectedTreeNodes = false;
            }
        }

        /// <summary>
        /// Adjust the layout of the buttons and groupboxes to suit the checks being set 
        /// (whether or not issuance or re-issuance is turned off/on).
        /// </summary>
        public void FormatInitialView()
        {
            if (this._presenter.IsOnline)
            {
                // The label is renamed only once. Moving it left by the width it gains keeps its
                // right edge in place: a text 20 px wider moves Left from 569 to 549.
                if (lblHotCard.Text != "Deactivated PAN:")
                {
                    Size hotCardSize = TextRenderer.MeasureText("Hot Card PAN:", new Font("Tahoma", 8));
                    Size deactivatedSize = TextRenderer.MeasureText("Deactivated PAN:", new Font("Tahoma", 8));
                    
                    if (deactivatedSize.Width > hotCardSize.Width)
                    {
                        int diff = deactivatedSize.Width - hotCardSize.Width;
                        lblHotCard.Left = lblHotCard.Left - diff;
                    }

                    lblHotCard.Text = "Deactivated PAN:";
                }

                this.btnWriteToCard.Text = "&Issue Benefits";
                this.btnTransferBenefits.Visible = false;
                this.btnReadCard.Visible = false;
                this.btnWriteRemote.Visible = false;
                this.grpIssuance.Location = new Point(375, 28);
                this.grpProration.Location = new Point(572, 28);
                this.grpMailOptions.Visible = false;
                // The visibility of both groups is set again below from the proration settings.
                this.grpIssuance.Visible = true;
                this.grpProration.Visible = true;
                this.grpIssuance.Enabled = true;
                this.grpProration.Enabled = true;
            }
            else
            {
                this.btnAdjustBenefits.Visible = false;
                this.grpMailOptions.Visible = true;
            }
            // Opens in the issuance layout.
            this.rdoIssuance.Checked = true;

            //Issuance Buttons (Prorate/Override)
            this.grpIssuance.Visible = this._presenter.FIProrateAllowed;
            if (this.grpIssuance.Visible)
            {
                this.rdoIssueProrated.Checked = true;
                this.cboIssueReason.Enabled = false;
            }
            else
            {
                this.rdoIssueOverride.Checked = true;
                this.cboIssueReason.Enabled = true;
            }

            //Reissue Buttons (Current/Prorate/Override)
            this.grpProration.Visible = this._presenter.FIProrateAllowed && this._presenter.ReissueProrationCurrent;
            if (this.grpProration.Visible)
            {
                this.rdoReIssueCurrent.Checked = true;
                this.cboOverrideReason.Enabled = false;
            }
            else
            {
                this.rdoReIssueOriginal.Checked = true;
                this.cboOverrideReason.Enabled = true;
            }
        } //FormatInitialView

        public void FormatProrationButtons()
        {
            // With transfers pending, the groups keep their visibility but stay disabled.
            if (!this._presenter.AreTransfersPending)
            {
                this.grpIssuance.Visible = this._presenter.IssuanceVisible;
                this.grpIssuance.Enabled = this._presenter.IssueEnabled;
                this.grpProration.Visible = this._presenter.ReissuanceVisible;
                this.grpProration.Enabled = this._presenter.ReIssueEnabled && this._presenter.EnableReIssueReason;

                // A proration group shown alone moves into the issuance group's slot.
                if (!this.grpIssuance.Visible && this.grpProration.Visible)
                {
                    this.grpProration.Location = new Point(this.grpIssuance.Location.X, this.grpIssuance.Location.Y);
                }
            }
            else
            {

                if (this.grpIssuance.Visible)
                    this.grpIssuance.Enabled = false;
                if (this.grpProration.Visible)
                    this.grpProration.Enabled = false;
            }
        }
    }
}
