/*
 * Popup that lists intended items and the items on a card side by side in one grid, shows whether
 * they match, and returns an accept or reject answer through its presenter. The Presenter setter
 * links the two objects in both directions. OnLoad hides the host form's control box and calls
 * OnViewReady. BindData fills both grid columns, runs the comparison and fills the caption labels.
 * OnShown makes the grid read-only and unlocks the mouse. The button click locks it again, closes
 * the view and sends the stored result, so BindData must have run first or the default false is
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.ObjectBuilder;

using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Layout;

using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;

namespace TALMEBEX.FoodBenefitsEBT.Views
{
    public class CompareItemsPopUp : BaseClass_Simple_Popup, ICompareItemsPopUp
    {
        #region Private Members
        private CompareItemsPresenter _presenter;
        /// <summary>
        /// Set before BindData; when true the first column shows ItemsToTransfer instead of
        /// ItemsToIssue.
        /// </summary>
        private Boolean _forTransfer;
        /// <summary>
        /// Outcome of the last CompareItems call in UpdateResult; it is the value passed to
        /// SendCompareItemsReponse on click.
        /// </summary>
        private Boolean _accept;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public CompareItemsPopUp()
        {
            InitializeComponent();
            // A Form with TopLevel false can be added as a child control of another container,
            // which this popup depends on.
            this.TopLevel = false;
            btnAcceptReject.Click += BtnAcceptReject_Click;
        }
        #endregion

        #region Events
        /// <summary>
        ///     Handles when the user clicks the accept/reject button.
        /// </summary>
        /// <param name="sender">
        ///     The accept/reject button.
        /// </param>
        /// <param name="e">
        ///     Event Arguments
        /// </param>
        private void BtnAcceptReject_Click(Object sender, EventArgs e)
        {
            // Relocks the mouse that OnShown unlocked, before the view closes and the response
            // goes out.
            _presenter.CallTempRelockMouse();
            this._presenter.OnCloseView();
            this._presenter.SendCompareItemsReponse(_accept);		    
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Sets the presenter and attaches this view to it
        /// </summary>
        [CreateNew]
        public CompareItemsPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Gives the presenter a reference back to this view; the property has no getter,
                // so the container's injection is the only way the view gets a presenter.
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Binds screen data to presenter
        /// </summary>
        public void BindData()
        {
            FillGrids();
            UpdateResult();

            // Update top caption fields
            this.lblPanNr.Text = this._presenter.CardNumber;
            this.lblEconomicUnitNr.Text = this._presenter.EUNumber;
            this.lblEconomicUnitName.Text = this._presenter.EUName;
            this.lblFFFamilyID.Text = this._presenter.FFFamilyID;
        }
        #endregion

        #region Overriden Functions
        /// <summary>
        ///     Initialization of view, calls presenter OnViewReady method
        /// </summary>
        /// <param name="e">
        ///     Event Arguments
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // ParentForm must already be set when the popup loads, or this line throws before the
            // presenter is notified.
            this.ParentForm.ControlBox = false;
            this._presenter.OnViewReady();
        }

        protected override void OnShown(EventArgs e)
        {
            this.dgvItems.ReadOnly = true;
            this.dgvItems.RowHeadersVisible = false;
            this.dgvItems.ColumnHeadersDefaultCellStyle.Font = new Font("Tahoma", 10f, FontStyle.Bold);

            base.OnShown(e);
            // Runs after base.OnShown, so the mouse is only released once the popup has been
            // shown.
            _presenter.CallTempUnlockMouse();            
        }
        #endregion

        #region Private de Properties and Functions
        /// <summary>
        /// Indicates if it is for transfer or issuance
        /// </summary>
        public Boolean ForTransfer
        {
            get 
            { return _forTransfer; }
            set 
            { _forTransfer = value; }
        }

        /// <summary>
        /// Fills both Grid Views
        /// </summary>
        private void FillGrids()
        {
            // Fills Items to Issue/Transer
            AddToGrid(ForTransfer ? this._presenter.ItemsToTransfer : this._presenter.ItemsToIssue, 0);

            // Fills Card
            AddToGrid(this._presenter.ItemsOnCard, 1);
        }

        /// <summary>
        /// Function to add items to grid view given a dictionary
        /// </summary>
        /// <param name="itemList">
        ///     List of items
        /// </param>
        /// <param name="column">
        ///     Number of column where items will be added
        /// </param>       
        private void AddToGrid(Dictionary<IssuanceDates, ClientList<IssuanceItem>> itemList, Int32 column)
        {
            // Shared row cursor for one column; each column starts again at row 0, so the second
            // call reuses rows created by the first and the two lists line up from the top.
            Int32 index = 0;

            List<IssuanceDates> periods = itemList.Keys.ToList();
            // An IssuanceDates instance serves as the comparer, so periods appear in the order it
            // defines, not dictionary order.
            periods.Sort(new IssuanceDates());

            foreach (var item in periods)
            {
                // Trace: two periods, the first holding two items, gives a header at row 0, items
                // at rows 1 and 2, then index jumps from 2 to 4, leaving row 3 blank, and the
                // second header lands on row 4.
                NewRow(ref index).Cells[column].Value = "Issuance Period: " + item.FirstDate.ToShortDateString() +
                                                        " - " + item.LastDate.ToShortDateString();
                
                // Sorts the List
			    List<IssuanceItem> lst = (itemList[item]).ToList();
			    // Items inside a period are copied to a new list and sorted with an IssuanceItem
			    // comparer; the source dictionary is left untouched.
			    lst.Sort(new IssuanceItem());

                foreach (IssuanceItem i in lst)
                {
                    index++;
                    // Leading spaces indent each item under its period header.
                    NewRow(ref index).Cells[column].Value = "    " + i.FullDescriptionWithNewQuantity;
                }

                // Skips one blank row after the period's last item. A period with no items still
                // leaves row 1 blank and puts the next header at row 2.
                index += 2;
            }
        }

        /// <summary>
        ///     Creates a new row if needed and returns it.
        /// </summary>
        /// <param name="index">
        ///     Index of row to be created.
        /// </param>
        /// <returns>
        ///     New or already existing row at index.
        /// </returns>
        private DataGridViewRow NewRow(ref Int32 index)
        {
            //Create rows up to index if necessary
            while (dgvItems.Rows.Count <= index)
                dgvItems.Rows.Add();

            //Return row created/already there
            return dgvItems.Rows[index];
        }

        /// <summary>
        /// Updates Result so it displays the info on the screen
        /// </summary>
        private void UpdateResult()
        {
            if (this._presenter.CompareItems())
            {
                // In the designer, image 1 is keyed RoundCheck.png and image 0 is RoundX.png, so
                // the index follows the match result.
                this.picIcon.Image = ilIcon.Images[1];
                this.lblResult.Text = "Card content has been verified.";
                this.lblResult.ForeColor = Color.DarkGreen;
                btnAcceptReject.Text = "Accept";
                _accept = true;
            }
            else
            {
                this.picIcon.Image = ilIcon.Images[0];
                this.lblResult.Text = "Card content is different from issuances.";
                this.lblResult.ForeColor = Color.Red;
                btnAcceptReject.Text = "Reject";
                _accept = false;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid has two columns: column 0 (Intended Card Balance) takes the issue or transfer
        /// items, and column 1 (Actual Card Balance) takes the card items.
        /// </summary>
        private TALMEBEX.Infrastructure.Control.WICDataGridView dgvItems;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.ImageList ilIcon;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Label lblEconomicUnitNr;
        private System.Windows.Forms.Label lblEUNr;
        private System.Windows.Forms.Label lblPanNr;
        private System.Windows.Forms.Label lblPan;
        private System.Windows.Forms.Label lblEconomicUnitName;
        private System.Windows.Forms.Label lblEconomicUnit;
        private System.Windows.Forms.Button btnAcceptReject;
        internal System.Windows.Forms.HelpProvider hlpHelp;
        internal TALMEBEX.Infrastructure.Control.WICExtender extPopupBase;
        private System.Windows.Forms.Label lblFamNr;
        private System.Windows.Forms.Label lblFFFamilyID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDBFood;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCardItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Disposes the components container, which owns the ImageList and the extender
                    // created with it in InitializeComponent.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareItemsPopUp));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle28 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle29 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle30 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle32 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblResult = new System.Windows.Forms.Label();
            this.ilIcon = new System.Windows.Forms.ImageList(this.components);
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblEconomicUnitNr = new System.Windows.Forms.Label();
            this.lblEUNr = new System.Windows.Forms.Label();
            this.lblPanNr = new System.Windows.Forms.Label();
            this.lblPan = new System.Windows.Forms.Label();
            this.lblEconomicUnitName = new System.Windows.Forms.Label();
            this.lblEconomicUnit = new System.Windows.Forms.Label();
            this.btnAcceptReject = new System.Windows.Forms.Button();
            this.dgvItems = new TALMEBEX.Infrastructure.Control.WICDataGridView();
            this.hlpHelp = new System.Windows.Forms.HelpProvider();
            this.extPopupBase = new TALMEBEX.Infrastructure.Control.WICExtender(this.components);
            this.lblFamNr = new System.Windows.Forms.Label();
            this.lblFFFamilyID = new System.Windows.Forms.Label();
            this.colDBFood = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCardItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModifiedUser
            // 
            this.lblModifiedUser.Location = new System.Drawing.Point(206, 353);
            this.extPopupBase.SetNeverResize(this.lblModifiedUser, false);
            this.extPopupBase.SetRequired(this.lblModifiedUser, false);
            this.lblModifiedUser.UseMnemonic = false;
            this.lblModifiedUser.Visible = false;
            // 
            // lblModifiedDate
            // 
            this.lblModifiedDate.Location = new System.Drawing.Point(691, 353);
            this.extPopupBase.SetNeverResize(this.lblModifiedDate, false);
            this.extPopupBase.SetRequired(this.lblModifiedDate, false);
            this.lblModifiedDate.UseMnemonic = false;
            this.lblModifiedDate.Visible = false;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.Location = new System.Drawing.Point(79, 309);
            this.lblResult.Name = "lblResult";
            this.extPopupBase.SetNeverResize(this.lblResult, false);
            this.extPopupBase.SetRequired(this.lblResult, false);
            this.lblResult.Size = new System.Drawing.Size(41, 13);
            this.lblResult.TabIndex = 8;
            this.lblResult.Text = "label1";
            this.lblResult.UseMnemonic = false;
            // 
            // ilIcon
            // 
            this.ilIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcon.ImageStream")));
            this.ilIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcon.Images.SetKeyName(0, "RoundX.png");
            this.ilIcon.Images.SetKeyName(1, "RoundCheck.png");
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(12, 291);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(50, 50);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 9;
            this.picIcon.TabStop = false;
            // 
            // lblEconomicUnitNr
            // 
            this.lblEconomicUnitNr.AutoSize = true;
            this.lblEconomicUnitNr.Location = new System.Drawing.Point(680, 26);
            this.lblEconomicUnitNr.Name = "lblEconomicUnitNr";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnitNr, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnitNr, false);
            this.lblEconomicUnitNr.Size = new System.Drawing.Size(55, 13);
            this.lblEconomicUnitNr.TabIndex = 29;
            this.lblEconomicUnitNr.Text = "12324555";
            this.lblEconomicUnitNr.UseMnemonic = false;
            // 
            // lblEUNr
            // 
            this.lblEUNr.AutoSize = true;
            this.lblEUNr.Location = new System.Drawing.Point(611, 26);
            this.lblEUNr.Name = "lblEUNr";
            this.extPopupBase.SetNeverResize(this.lblEUNr, false);
            this.extPopupBase.SetRequired(this.lblEUNr, false);
            this.lblEUNr.Size = new System.Drawing.Size(64, 13);
            this.lblEUNr.TabIndex = 28;
            this.lblEUNr.Text = "EU Number:";
            this.lblEUNr.UseMnemonic = false;
            // 
            // lblPanNr
            // 
            this.lblPanNr.AutoSize = true;
            this.lblPanNr.Location = new System.Drawing.Point(69, 9);
            this.lblPanNr.Name = "lblPanNr";
            this.extPopupBase.SetNeverResize(this.lblPanNr, false);
            this.extPopupBase.SetRequired(this.lblPanNr, false);
            this.lblPanNr.Size = new System.Drawing.Size(107, 13);
            this.lblPanNr.TabIndex = 27;
            this.lblPanNr.Text = "00000000-00000000";
            this.lblPanNr.UseMnemonic = false;
            // 
            // lblPan
            // 
            this.lblPan.AutoSize = true;
            this.lblPan.Location = new System.Drawing.Point(11, 9);
            this.lblPan.Name = "lblPan";
            this.extPopupBase.SetNeverResize(this.lblPan, false);
            this.extPopupBase.SetRequired(this.lblPan, false);
            this.lblPan.Size = new System.Drawing.Size(31, 13);
            this.lblPan.TabIndex = 26;
            this.lblPan.Text = "PAN:";
            this.lblPan.UseMnemonic = false;
            // 
            // lblEconomicUnitName
            // 
            this.lblEconomicUnitName.AutoSize = true;
            this.lblEconomicUnitName.Location = new System.Drawing.Point(94, 26);
            this.lblEconomicUnitName.Name = "lblEconomicUnitName";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnitName, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnitName, false);
            this.lblEconomicUnitName.Size = new System.Drawing.Size(52, 13);
            this.lblEconomicUnitName.TabIndex = 25;
            this.lblEconomicUnitName.Text = "John Doe";
            this.lblEconomicUnitName.UseMnemonic = false;
            // 
            // lblEconomicUnit
            // 
            this.lblEconomicUnit.AutoSize = true;
            this.lblEconomicUnit.Location = new System.Drawing.Point(11, 26);
            this.lblEconomicUnit.Name = "lblEconomicUnit";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnit, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnit, false);
            this.lblEconomicUnit.Size = new System.Drawing.Size(77, 13);
            this.lblEconomicUnit.TabIndex = 24;
            this.lblEconomicUnit.Text = "Economic Unit:";
            this.lblEconomicUnit.UseMnemonic = false;
            // 
            // btnAcceptReject
            // 
            this.btnAcceptReject.Location = new System.Drawing.Point(346, 335);
            this.btnAcceptReject.Name = "btnAcceptReject";
            this.btnAcceptReject.Size = new System.Drawing.Size(102, 23);
            this.btnAcceptReject.TabIndex = 30;
            this.btnAcceptReject.Text = "Verify &Test";
            this.btnAcceptReject.UseVisualStyleBackColor = true;
            // 
            // dgvItems
            // 
            this.dgvItems.AddRowButton = null;
            this.dgvItems.AllowUserToAddRows = false;
            this.dgvItems.AllowUserToDeleteRows = false;
            this.dgvItems.AllowUserToResizeRows = false;
            dataGridViewCellStyle28.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle28.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle28.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle28.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.dgvItems.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle28;
            this.dgvItems.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle29.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle29.BackColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle29.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle29.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle29.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvItems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle29;
            this.dgvItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDBFood,
            this.colCardItem});
            dataGridViewCellStyle30.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle30.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle30.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle30.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle30.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle30.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle30.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvItems.DefaultCellStyle = dataGridViewCellStyle30;
            this.dgvItems.EnableHeadersVisualStyles = false;
            this.dgvItems.Location = new System.Drawing.Point(12, 50);
            this.dgvItems.MultiSelect = false;
            this.dgvItems.Name = "dgvItems";
            this.dgvItems.RemoveRowButton = null;
            this.dgvItems.RowEditing = -1;
            this.dgvItems.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle31.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle31.BackColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle31.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle31.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle31.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvItems.RowHeadersDefaultCellStyle = dataGridViewCellStyle31;
            this.dgvItems.RowHeadersVisible = false;
            this.dgvItems.RowHeadersWidth = 21;
            this.dgvItems.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle32.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle32.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle32.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle32.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.dgvItems.RowsDefaultCellStyle = dataGridViewCellStyle32;
            this.dgvItems.RowValid = true;
            this.dgvItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvItems.Size = new System.Drawing.Size(776, 235);
            this.dgvItems.TabIndex = 7;
            // 
            // hlpHelp
            // 
            this.hlpHelp.HelpNamespace = "TALMEBEX_Help.chm";
            // 
            // lblFamNr
            // 
            this.lblFamNr.AutoSize = true;
            this.lblFamNr.Location = new System.Drawing.Point(611, 9);
            this.lblFamNr.Name = "lblFamNr";
            this.extPopupBase.SetNeverResize(this.lblFamNr, false);
            this.extPopupBase.SetRequired(this.lblFamNr, false);
            this.lblFamNr.Size = new System.Drawing.Size(55, 13);
            this.lblFamNr.TabIndex = 31;
            this.lblFamNr.Text = "Family ID:";
            this.lblFamNr.UseMnemonic = false;
            // 
            // lblFFFamilyID
            // 
            this.lblFFFamilyID.AutoSize = true;
            this.lblFFFamilyID.Location = new System.Drawing.Point(680, 9);
            this.lblFFFamilyID.Name = "lblFFFamilyID";
            this.extPopupBase.SetNeverResize(this.lblFFFamilyID, false);
            this.extPopupBase.SetRequired(this.lblFFFamilyID, false);
            this.lblFFFamilyID.Size = new System.Drawing.Size(55, 13);
            this.lblFFFamilyID.TabIndex = 32;
            this.lblFFFamilyID.Text = "12324555";
            this.lblFFFamilyID.UseMnemonic = false;
            // 
            // colDBFood
            // 
            this.colDBFood.HeaderText = "Intended Card Balance";
            this.colDBFood.Name = "colDBFood";
            this.colDBFood.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colDBFood.Width = 378;
            // 
            // colCardItem
            // 
            this.colCardItem.HeaderText = "Actual Card Balance";
            this.colCardItem.Name = "colCardItem";
            this.colCardItem.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colCardItem.Width = 378;
            // 
            // CompareItemsPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 398);
            this.ControlBox = false;
            this.Controls.Add(this.lblFFFamilyID);
            this.Controls.Add(this.lblFamNr);
            this.Controls.Add(this.btnAcceptReject);
            this.Controls.Add(this.lblEconomicUnitNr);
            this.Controls.Add(this.lblEUNr);
            this.Controls.Add(this.lblPanNr);
            this.Controls.Add(this.lblPan);
            this.Controls.Add(this.lblEconomicUnitName);
            this.Controls.Add(this.lblEconomicUnit);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.dgvItems);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.hlpHelp.SetHelpKeyword(this, "/Clinic_Services_Panels/Clinic_Services_Food_Benefits_(EBT)_Panels/economic_unit" +
        "_balance_to_issue_popup.htm");
            this.hlpHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "CompareItemsPopUp";
            this.hlpHelp.SetShowHelp(this, true);
            this.Text = "frmCompareItems";
            this.Controls.SetChildIndex(this.lblModifiedDate, 0);
            this.Controls.SetChildIndex(this.lblModifiedUser, 0);
            this.Controls.SetChildIndex(this.dgvItems, 0);
            this.Controls.SetChildIndex(this.lblResult, 0);
            this.Controls.SetChildIndex(this.picIcon, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnit, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnitName, 0);
            this.Controls.SetChildIndex(this.lblPan, 0);
            this.Controls.SetChildIndex(this.lblPanNr, 0);
            this.Controls.SetChildIndex(this.lblEUNr, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnitNr, 0);
            this.Controls.SetChildIndex(this.btnAcceptReject, 0);
            this.Controls.SetChildIndex(this.lblFamNr, 0);
            this.Controls.SetChildIndex(this.lblFFFamilyID, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
