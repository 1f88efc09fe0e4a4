/*
 * Shows a popup in which a user reviews the food quantities to issue for an economic unit, one
 * grid per issuance period, edits the current period's quantities, verifies them, and then issues
 * them or writes them to the card. The presenter supplies the items, reason codes, rights and
 * validation, and receives the final reason and comment. OnLoad calls the presenter's OnViewReady,
 * and OnShown then builds the grids from a hidden template grid and applies the security rights.
 * After that, each committed cell edit switches the form between an unchanged mode and a changed
 * mode. In the unchanged mode the reason and comment are locked and issuing needs no verify. In
 * the changed mode the user must run Verify before Write/Issue turns on.
 */
namespace TALMEBEX.FoodBenefitsEBT.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ClinicServicesDataModule.Interface.BusinessEntities.Custom;
    using EBTServices.Interface.BusinessEntities.Custom;
    using ErrorMessageController.Interface.BusinessEntities;
    using Microsoft.Practices.ObjectBuilder;
    using TALMEBEX.Infrastructure.Interface;
    using TALMEBEX.Infrastructure.Interface.BusinessEntities;
    using TALMEBEX.Infrastructure.Layout;
    using TALMEBEX.Infrastructure.Control;

    /// <summary>
    /// Hosted view that implements IEUBalanceToIssuePopup on the simple popup base. Button, combo,
    /// text and grid events are passed to the presenter, and the presenter drives the view back
    /// through the interface members.
    /// </summary>
    public class EUBalanceToIssuePopup : BaseClass_Simple_Popup, IEUBalanceToIssuePopup
    {
        /// <summary>
        /// Holds the presenter's period-to-items dictionary, taken in AddGridviewsToPanel. It is
        /// null until OnShown runs. The same dictionary is handed to IsOriginalState to decide
        /// whether any quantity differs from what was loaded.
        /// </summary>
        private Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> _euBalanceToIssueItems;

        /// <summary>
        /// The object builder creates a new presenter for each view and assigns it through this
        /// setter.
        /// </summary>
        [CreateNew]
        public EUBalanceToIssuePopupPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Links the presenter back to this view so it can call the interface members such
                // as BindData, MakeReadOnly and SetStatusBarError.
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EUBalanceToIssuePopup"/> class.
        /// Constructor for the form.
        /// </summary>
        public EUBalanceToIssuePopup()
        {
            InitializeComponent();
            // Not a top-level window, so the form is placed inside another form; OnLoad relies on
            // this when it reaches ParentForm.
            TopLevel = false;
            // The hidden second verify button runs the same handler as btnVerify.
            btnVerifyTest.Click += btnVerify_Click;
        }

        /// <summary>
        /// Handles the Click event of the btnWriteIssueCard control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnWriteIssueCard_Click(object sender, EventArgs e)
        {
            // An empty status label means SetStatusBarError holds no error; if an error is
            // showing, the click does nothing.
            if (string.IsNullOrWhiteSpace(lblBaseStatus.Text))
            {
                // The view is closed first, and then the response is sent. The reason is the
                // combo's AssignedCd value, or null if that value is not a string.
                _presenter.OnCloseView();
                _presenter.SendBalanceToIssueReponse(wicCboAdjReason.SelectedValue as string, txtComment.Text);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnVerify control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnVerify_Click(object sender, EventArgs e)
        {
            // A null or empty alert list means verification found nothing to report.
            var clientAlerts = _presenter.ValidateItemToIssue();

            if (clientAlerts != null && clientAlerts.Count > 0)
            {
                ShowAlerts(clientAlerts);
                // Alerts do not block issuing for users who hold execute rights on this item.
                // Without those rights, or without the issue-benefits right, Write/Issue stays off.
                if (_presenter.GetSecurityAccess("FD EUBalance-to-Issue", true).CanExecute)
                {
                    // Turning Verify off marks verification as done; the reason and comment
                    // handlers require that before they enable Write/Issue.
                    btnWriteIssueCard.Enabled = string.IsNullOrWhiteSpace(lblBaseStatus.Text) && _canIssueBenefits;
                    btnVerify.Enabled = false;
                }
                else
                {
                    btnWriteIssueCard.Enabled = false;
                }
            }
            else
            {
                // Passing null clears the alert box, so alerts from an earlier run disappear.
                ShowAlerts(null);
                btnVerify.Enabled = false;
                btnWriteIssueCard.Enabled = string.IsNullOrWhiteSpace(lblBaseStatus.Text) && _canIssueBenefits;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnCloseView();
        }

        /// <summary>
        /// Handles the SelectionChangeCommitted event of the wicCboAdjReason control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void wicCboAdjReason_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Acts only when quantities differ from the original. In the original state the combo
            // is disabled, and Grid_CellValueChanged alone sets Write/Issue.
            if (!_presenter.IsOriginalState(_euBalanceToIssueItems))
            {
                // Issuing needs a valid reason and comment and the issue-benefits right, and Verify
                // must already have run, which disables its button.
                btnWriteIssueCard.Enabled = _presenter.Validate(wicCboAdjReason.SelectedValue.ToString(), txtComment.Text) && !btnVerify.Enabled && _canIssueBenefits;
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtComment control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            // The trimmed length is used only in the second half of the condition below.
            string comment = txtComment.Text.Trim();

            // Because && binds tighter than ||, the button is re-evaluated in either of two cases.
            // The first is when quantities have changed and the comment is blank. The second, in
            // any state, is when the trimmed comment is exactly one character long. For example,
            // typing "a" re-evaluates the button, while typing "ab" leaves it as it was.
            if (!_presenter.IsOriginalState(_euBalanceToIssueItems) && string.IsNullOrWhiteSpace(txtComment.Text) ||
                comment.Length >= 1 && comment.Length < 2)
            {
                // Write/Issue stays off while Verify is still enabled, whatever Validate returns.
                btnWriteIssueCard.Enabled = _presenter.Validate(wicCboAdjReason.SelectedValue.ToString(), txtComment.Text) && !btnVerify.Enabled && _canIssueBenefits;
            }
        }

        private void wicTransPan_Paint(object sender, PaintEventArgs e)
        {

        }

        #region UI EVENTS

        /// <summary>
        /// Handles the CellContentClick event of the wicDataGridView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void wicDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Grids_s the data error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewDataErrorEventArgs" /> instance containing the event data.</param>
        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            ((DataGridView)sender).CancelEdit();
        }

        /// <summary>
        /// Grids_s the current cell dirty state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Edits are committed as soon as a cell becomes dirty, so CellValueChanged, and with
            // it the mode switch below, fires on each change rather than when the user leaves the
            // cell.
            var grid = (WICDataGridView)sender;

            // If the cell is dirty, CommitEdit is called to raise the CellValueChanged event.
            if (grid.IsCurrentCellDirty)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Grids_s the cell value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs" /> instance containing the event data.</param>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // In the original state, the current comment and reason index are stashed, and both
            // inputs are cleared and locked. In the changed state they are restored, unlocked and
            // the stash is reset. For example, with comment "x", editing a quantity back to its
            // loaded value saves "x" and empties the box; editing it away again puts "x" back.
            if (_presenter.IsOriginalState(_euBalanceToIssueItems))
            {
                // Only a non-empty comment replaces the stash, so an already saved comment
                // survives when the box is empty.
                if (!string.IsNullOrEmpty(txtComment.Text))
                {
                    _comment = txtComment.Text;
                }

                txtComment.ReadOnly = true;
                // Clearing the text raises TextChanged, which leaves the buttons alone here: the
                // state is original and the comment is empty, so neither half of its condition
                // holds.
                txtComment.Text = string.Empty;

                if (wicCboAdjReason.SelectedIndex >= 0)
                {
                    _adjReasonIndex = wicCboAdjReason.SelectedIndex;

                }

                wicCboAdjReason.Enabled = false;
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, which
                // WinForms raises only for user changes. The user's choice is kept in
                // _adjReasonIndex.
                wicCboAdjReason.SelectedIndex = 0;

                // With no change to issue, the original quantities can be issued without a verify
                // step by a user with the issue-benefits right.
                btnWriteIssueCard.Enabled = _canIssueBenefits;
                // Verify is off here, so the reason and comment handlers would allow Write/Issue
                // if they ran; the locked inputs keep them from running.
                btnVerify.Enabled = false;
                ShowAlerts(null);
                SetStatusBarError(null);
            }
            else
            {
                // These two lines come before the comment is restored. The TextChanged that the
                // restore raises then sees Verify enabled and cannot switch Write/Issue back on.
                btnWriteIssueCard.Enabled = false;
                btnVerify.Enabled = true;

                if (!string.IsNullOrEmpty(_comment))
                {
                    txtComment.Text = _comment;
                    
                }

                // Resetting the stash means a later return to the original state saves whatever
                // the box then holds.
                _comment = string.Empty;
                txtComment.ReadOnly = false;

                if (_adjReasonIndex >= 0)
                {
                    wicCboAdjReason.SelectedIndex = _adjReasonIndex;
                }

                // -1 marks that no reason index is stashed, so the next switch to the original
                // state records a fresh one.
                _adjReasonIndex = -1;
                wicCboAdjReason.Enabled = true;

                // Write/Issue stays off regardless of this result until Verify runs and disables
                // its own button.
                _presenter.Validate(wicCboAdjReason.SelectedValue.ToString(), txtComment.Text);
            }
        }

        /// <summary>
        /// Grids_s the editing control showing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewEditingControlShowingEventArgs" /> instance containing the event data.</param>
        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var grid = (WICDataGridView)sender;

            // Only text editing controls get input rules; other editing controls are left as they
            // are.
            if (grid.EditingControl is TextBox)
            {
                var textBox = (TextBox)grid.EditingControl;
                // The row's issuance code chooses the input rules. If the row has no bound item,
                // no rules are set.
                var displayedRow = (EUBalanceToIssueItem)grid.CurrentRow.DataBoundItem;

                if (displayedRow != null)
                {
                    // HUND and QRTR rows accept alpha input of up to 6 characters, and TENS and
                    // HALF rows up to 5. Any other code accepts numeric input of up to 3
                    // characters. Every case sets an integer length of 3.
                    switch (displayedRow.IssuanceCode)
                    {
                        case "HUND":
                        case "QRTR":
                            extPopupBase.SetValueType(textBox, AcceptedType.alpha);
                            extPopupBase.SetIntegerLength(textBox, 3);
                            ((DataGridViewTextBoxColumn)grid.Columns[grid.CurrentCell.ColumnIndex]).MaxInputLength = 6;
                            break;
                        case "TENS":
                        case "HALF":
                            extPopupBase.SetValueType(textBox, AcceptedType.alpha);
                            extPopupBase.SetIntegerLength(textBox, 3);
                            ((DataGridViewTextBoxColumn)grid.Columns[grid.CurrentCell.ColumnIndex]).MaxInputLength = 5;
                            break;
                        default:
                            extPopupBase.SetValueType(textBox, AcceptedType.numeric);
                            extPopupBase.SetIntegerLength(textBox, 3);
                            ((DataGridViewTextBoxColumn)grid.Columns[grid.CurrentCell.ColumnIndex]).MaxInputLength = 3;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Grids_s the cell formatting.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs" /> instance containing the event data.</param>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var grid = sender as WICDataGridView;

            // Only the DirectShip column is touched; the other columns keep the grid's default
            // formatting.
            if (grid.Columns[e.ColumnIndex].Name == GridColumns.colDirectShip)
            {
                // The DirectShip column shows a check mark (✓) if the value of the
                // cell is True; otherwise, it is a cross (X).

                e.Value = (e.Value is bool && (bool)e.Value
                               ? My.Resources.Resources.CheckMark
                               : My.Resources.Resources.CheckBlank);

                // Marks the value as final, so the grid does not try to format the image any
                // further.
                e.FormattingApplied = true;
            }
        }

        #endregion

        #region INTERFACE METHODS

        /// <summary>
        /// Calls the container to remove this view.
        /// </summary>
        public void OnCloseView()
        {
            // Closing is done by the presenter.
            _presenter.OnCloseView();
        }

        /// <summary>
        /// Binds the lookup objects to the form's widgets.
        /// Binds the pan, EU number, and EU name to the appropriate widgets.
        /// </summary>
        public void BindData()
        {
            // The combo is bound first, and then the header labels take the presenter's card
            // number, EU number and EU name.
            BindComboBoxes();
            lblPanNr.Text = _presenter.CardNumber;
            lblEconomicUnitNr.Text = _presenter.EUNbr;
            lblEconomicUnitName.Text = _presenter.EUName;
        }

        /// <summary>
        /// Make the data grid read only
        /// </summary>
        public void MakeReadOnly()
        {
            // OnShown calls this before it sets Write/Issue from the issue-benefits right, so that
            // later step decides the button's final state.
            btnVerify.Enabled = false;
            btnWriteIssueCard.Enabled = false;

            this.txtComment.ReadOnly = true;
            this.wicCboAdjReason.Enabled = false;

            // The search includes child controls, so it reaches grids inside the panel. Only the
            // grid built first, named grdEUBalance0, is found here. The other grids keep the
            // ReadOnly setting that AddGridviewsToPanel gave them, which is read-only unless their
            // period starts on the current issuance date.
            var wicDataGridView = Controls.Find("grdEUBalance0", true).FirstOrDefault() as WICDataGridView;

            if(wicDataGridView != null)
            {
                wicDataGridView.Columns[GridColumns.colQuantityToBeIssued].ReadOnly = true;
            }
        }

        /// <summary>
        /// Sets the status bar error text in the error msg textbox.
        /// Sets the text to empty if null is passed in.
        /// </summary>
        /// <param name="errorMessage">Object containing error message info</param>
        public void SetStatusBarError(cErrorMessage errorMessage)
        {
            // Clearing first means null leaves the label empty. The Write/Issue click handler and
            // the Verify handler treat an empty label as "no error".
            lblBaseStatus.Text = string.Empty;

            if (errorMessage != null)
            {
                // Code and description are joined by a dash; for example, code 42 with description
                // "Bad" shows "42 - Bad".
                lblBaseStatus.Text = errorMessage.PublicErrorCd.ToString() + " - " + errorMessage.PublicErrorDc;
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Populates the lookup lists.
        /// </summary>
        private void BindComboBoxes()
        {
            //populate reason code combo
            wicCboAdjReason.DataBindings.Clear();
            // The display and value members are set before DataSource, so the first binding
            // already uses them. SelectedValue then yields the AssignedCd that Validate and
            // SendBalanceToIssueReponse receive.
            wicCboAdjReason.DisplayMember = "LongDc";
            wicCboAdjReason.ValueMember = "AssignedCd";
            wicCboAdjReason.DataSource = _presenter.ReasonCodeList;

        }

        /// <summary>
        /// Called after the window has been shown for the first time.
        /// Builds the balance grids and applies the security settings and the mode-specific texts.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // The grids must exist before the rights are applied, because MakeReadOnly and
            // SetColumnHeaderText work on the built grids.
            base.OnShown(e);
            AddGridviewsToPanel();

            // The form starts in the unchanged mode: reason and comment are locked and Verify is
            // off, matching what Grid_CellValueChanged sets for the original state.
            btnWriteIssueCard.Enabled = true;
            this.txtComment.ReadOnly = true;
            this.wicCboAdjReason.Enabled = false;
            btnVerify.Enabled = false;

            var foodPackageItemSecurity = _presenter.GetSecurityAccess("FD Food Package", true);
            var issueBenefitsItemSecurity = _presenter.GetSecurityAccess("FD Issue Benefits", true);

            // A null security result for the food package item leaves the grids editable.
            if (foodPackageItemSecurity != null && !foodPackageItemSecurity.CanEdit)
            {
                MakeReadOnly();
            }

            // Stored in a field because the Verify, reason, comment and grid handlers all require
            // this right before they enable Write/Issue.
            _canIssueBenefits = issueBenefitsItemSecurity != null && issueBenefitsItemSecurity.CanExecute;
            if (_canIssueBenefits)
            {
                btnWriteIssueCard.Enabled = true;
            }
            else
            {
                btnWriteIssueCard.Enabled = false;
            }

            // The ampersand makes the next letter the button's keyboard mnemonic. The mode also
            // sets the header text of the quantity column in every grid.
            if (_presenter.IsOnline)
            {
                btnWriteIssueCard.Text = "&Issue Benefits";

                SetColumnHeaderText(GridColumns.colCBCQuantity, "ABC");
            }
            else
            {
                btnWriteIssueCard.Text = "&Write to Card";

                SetColumnHeaderText(GridColumns.colCBCQuantity, "CBC");
            }
        }

        private void SetColumnHeaderText(string colName, string newHeaderText)
        {
            // The hidden template grid is also a child of the panel, so its header changes too.
            // ToList takes a snapshot of the panel's grids before the loop.
            foreach (var dataGrid in wicTransPanel.Controls.OfType<WICDataGridView>().ToList())
            {
                dataGrid.Columns[colName].HeaderText = newHeaderText;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The ControlBox change is made on the hosting form.
            this.ParentForm.ControlBox = false;
            // WinForms raises Load before Shown, so the presenter is readied before OnShown reads
            // its items and rights.
            _presenter.OnViewReady();
        }

        /// <summary>
        /// Shows the anomalies.
        /// </summary>
        /// <param name="alerts">The anomalies.</param>
        protected void ShowAlerts(ClientList<Alert> alerts)
        {
            // firstTime keeps the blank-line separator from appearing before the first alert.
            var firstTime = true;
            string lastHeaderDescription = null;

            rtbFoodBenefitsAlerts.Clear();

            if (alerts != null)
            {
                foreach (var alert in alerts)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                    }
                    else
                    {
                        rtbFoodBenefitsAlerts.SelectedText = Environment.NewLine + Environment.NewLine;
                    }

                    // A heading is written only when the title differs from the previous alert's
                    // title. Titles A, A, B, A produce the headings A, B and A.
                    if (lastHeaderDescription == null || lastHeaderDescription != alert.Title)
                    {
                        rtbFoodBenefitsAlerts.SelectionFont = new Font(rtbFoodBenefitsAlerts.Font, FontStyle.Bold);
                        rtbFoodBenefitsAlerts.SelectionColor = Color.Blue;
                        rtbFoodBenefitsAlerts.SelectedText = "    " + alert.Title + Environment.NewLine;

                        lastHeaderDescription = alert.Title;
                    }

                    rtbFoodBenefitsAlerts.SelectionFont = new Font(rtbFoodBenefitsAlerts.Font, FontStyle.Regular);
                    rtbFoodBenefitsAlerts.SelectionColor = Color.Red;

                    List<string> sentences = new List<string>();

                    var currentPos = 0;
                    var startpos = 0;

                    // Splits the alert text at periods that are not followed by a digit, so
                    // decimals stay whole. For example, "Limit is 2.5 oz. Check." skips the period
                    // inside 2.5, cuts "Limit is 2.5 oz." at the next period, and cuts "Check." at
                    // the final one.
                    do
                    {
                        // IndexOf returns -1 when no period is left, and the loop condition then
                        // stops the loop.
                        currentPos = alert.Alert.IndexOf('.', currentPos);
                        if (currentPos >= 0)
                        {
                            char nextChar;

                            // When the period is the last character, the period itself is tested,
                            // and since it is not a digit a trailing period always ends a
                            // sentence.
                            if ((currentPos + 1) < alert.Alert.Length)
                                nextChar = Convert.ToChar(alert.Alert.Substring(currentPos + 1, 1));
                            else
                                nextChar = Convert.ToChar(alert.Alert.Substring(currentPos, 1));

                            if (!char.IsNumber(nextChar))
                            {
                                sentences.Add(alert.Alert.Substring(startpos, currentPos - startpos + 1).Trim()
                                    + Environment.NewLine);
                                startpos = currentPos + 1;
                            }

                            // The search moves past this period, so the next IndexOf cannot find
                            // the same one again.
                            currentPos++;
                        }
                    }
                    while (currentPos > 0 && currentPos < alert.Alert.Length);

                    // Text with no period, or after the last one, is the alert's last piece.
                    if (!string.IsNullOrWhiteSpace(alert.Alert.Substring(startpos)))
                    {
                        sentences.Add(alert.Alert.Substring(startpos).Trim() + Environment.NewLine);
                    }

                    foreach (string sentence in sentences)
                    {
                        
                        // Wrapped lines of a bullet start 37 pixels to the right of that bullet's
                        // first line.
                        rtbFoodBenefitsAlerts.SelectionHangingIndent = 37;

                        rtbFoodBenefitsAlerts.SelectionFont = new Font(rtbFoodBenefitsAlerts.Font, FontStyle.Regular);
                        rtbFoodBenefitsAlerts.SelectionColor = Color.Red;
                        rtbFoodBenefitsAlerts.SelectedText = "        " + "●  " + sentence;
                    }
                }
            }

            // Returns the caret to the top so the first alert is in view after the box fills.
            rtbFoodBenefitsAlerts.SelectionStart = 0;
            rtbFoodBenefitsAlerts.SelectionLength = 0;
            rtbFoodBenefitsAlerts.ScrollToCaret();
        }

        /// <summary>
        /// Builds one grid and one period label per dictionary entry, stacked down the scrolling
        /// panel. Only the grid for the current issuance period gets an editable quantity column.
        /// </summary>
        private void AddGridviewsToPanel()
        {
            // Each grid is sized for seven rows, however many items its period has.
            const int RowCount = 7;

            // Make new datagridview based on template -- to keep properties, but create a new object.
            Size DataGridSise = wicDataGridView1.Size;
            // The first grid starts at y 30 so its label, placed 15 pixels above the grid, still
            // fits inside the panel.
            Point NextLocation = new Point(0, 30);     // Label height is 30.
            int listCount;
            int nextLocationY;
            Size labelSize = lblComment.Size;
            FontFamily ffam = new FontFamily("Tahoma");

            _euBalanceToIssueItems = _presenter.EUBalanceToIssueItems;

            listCount = _presenter.EUBalanceToIssueItems.Count;

            nextLocationY = NextLocation.Y;

            // The index reaches each period through ElementAt, once for the period and once for
            // its data source.
            for (int listIndex = 0; listIndex < listCount; listIndex++)
            {
                var dataGridView = new WICDataGridView();

                // Wire up events
                dataGridView.CellValueChanged += Grid_CellValueChanged;
                dataGridView.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
                dataGridView.DataError += Grid_DataError;
                dataGridView.EditingControlShowing += Grid_EditingControlShowing;
                dataGridView.CellFormatting += Grid_CellFormatting;

                // Grab the first year
                var period = _euBalanceToIssueItems.Keys.ElementAt(listIndex);

                // The loop below and the named column lookups depend on the columns that
                // CloneStyles brings over from the template grid.
                dataGridView.CloneStyles(ref wicDataGridView1);

                foreach (DataGridViewColumn colHeader in dataGridView.Columns)
                {
                    colHeader.HeaderCell.Style.Font = new Font(ffam, 8.0F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(0));
                    colHeader.SortMode = DataGridViewColumnSortMode.NotSortable;
                }


                // The index in the name lets MakeReadOnly find the first grid as grdEUBalance0.
                dataGridView.Name = "grdEUBalance" + listIndex.ToString();
                dataGridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
                dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                dataGridView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dataGridView.Columns[GridColumns.colFoodDescription].Width = 250;
                dataGridView.Columns[GridColumns.colFoodDescription].ReadOnly = true;
                dataGridView.Columns[GridColumns.colFoodDescription].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dataGridView.Columns[GridColumns.colUOM].Width = 40;
                dataGridView.Columns[GridColumns.colUOM].ReadOnly = true;
                dataGridView.Columns[GridColumns.colUOM].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colFoodPackageQuantity].Width = 65;
                dataGridView.Columns[GridColumns.colFoodPackageQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colReturnedFormulaQuantity].Width = 65;
                dataGridView.Columns[GridColumns.colReturnedFormulaQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colReturnedFormulaQuantity].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colCBCQuantity].Width = 55;
                dataGridView.Columns[GridColumns.colCBCQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colCBCQuantity].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colB2IQuantity].Width = 55;
                dataGridView.Columns[GridColumns.colB2IQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colB2IQuantity].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colUndistQuantity].Width = 55;
                dataGridView.Columns[GridColumns.colUndistQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colUndistQuantity].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                if (_presenter.AllowDirectShip)
                {
                    dataGridView.Columns[GridColumns.colDirectShip].Width = 50;
                    dataGridView.Columns[GridColumns.colDirectShip].ReadOnly = true;
                    dataGridView.Columns[GridColumns.colDirectShip].Frozen = true;
                    dataGridView.Columns[GridColumns.colDirectShip].Visible = true;
                    dataGridView.Columns[GridColumns.colDirectShip].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                else
                {
                    dataGridView.Columns[GridColumns.colDirectShip].Visible = false;
                }

                dataGridView.Columns[GridColumns.colPurchasedQuantity].Width = 65;
                dataGridView.Columns[GridColumns.colPurchasedQuantity].ReadOnly = true;
                dataGridView.Columns[GridColumns.colPurchasedQuantity].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colCurrentBalance].Width = 60;
                dataGridView.Columns[GridColumns.colCurrentBalance].ReadOnly = true;
                dataGridView.Columns[GridColumns.colCurrentBalance].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView.Columns[GridColumns.colQuantityToBeIssued].Width = 60;
                // Quantities can be edited only in the grid whose period starts on the presenter's
                // current issuance date.
                dataGridView.Columns[GridColumns.colQuantityToBeIssued].ReadOnly = period.FirstDate != _presenter.CurrentPeriodIssuanceDate;
                dataGridView.Columns[GridColumns.colQuantityToBeIssued].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                dataGridView.Visible = true;

                NextLocation.Y = nextLocationY;

                dataGridView.Location = NextLocation;

                dataGridView.DataSource = _euBalanceToIssueItems[_euBalanceToIssueItems.Keys.ElementAt(listIndex)];

                // The height covers seven rows plus one pixel per row, the header and two borders.
                // For example, with 22-pixel rows, a 40-pixel header and 1-pixel borders: 7×22 + 7
                // + 40 + 2 = 203.
                DataGridSise.Height = (RowCount * dataGridView.RowTemplate.Height) + RowCount + (dataGridView.ColumnHeadersVisible ? dataGridView.ColumnHeadersHeight : 0) + (SystemInformation.BorderSize.Height * 2);
                // The width adds up only the visible columns, so a hidden DirectShip column adds
                // nothing. The row header, a vertical scroll bar and both borders are added on
                // top.
                DataGridSise.Width = dataGridView.Columns.Cast<DataGridViewColumn>().Where(col => col.Visible).Sum(col => col.Width) + (dataGridView.RowHeadersVisible ? dataGridView.RowHeadersWidth : 0) + SystemInformation.VerticalScrollBarWidth + (SystemInformation.BorderSize.Width * 2);
                dataGridView.Size = DataGridSise;

                var issuanceLabel = new Label
                {
                    Text = "Issuance Period: " + period.FirstDate.ToShortDateString() + " - " + period.LastDate.ToShortDateString(),
                    BackColor = SystemColors.GradientActiveCaption,                    
                    Font = new Font(ffam, 8.0F, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(0))
                };

                issuanceLabel.Height = labelSize.Height;
                issuanceLabel.Width = dataGridView.Width;
                issuanceLabel.AutoSize = false;
                issuanceLabel.Dock = DockStyle.None;
                // The label sits 15 pixels above its grid, and its final height is the 15 set
                // below, which replaces the height taken from lblComment.
                issuanceLabel.Location = new Point(NextLocation.X, NextLocation.Y - 15);
                issuanceLabel.Height = 15;
                this.wicTransPanel.Controls.Add(issuanceLabel);
                this.wicTransPanel.Controls.Add(dataGridView);

                // With integer division, a 167-pixel template adds 3*167/7 = 71. A 203-pixel grid
                // with its 15-pixel label therefore moves the next grid down 289 pixels.
                nextLocationY = nextLocationY + DataGridSise.Height + issuanceLabel.Height + 3 * wicDataGridView1.Height / 7;

                if (period.FirstDate == _presenter.CurrentPeriodIssuanceDate)
                {
                    // Runs before OnShown can call MakeReadOnly, so at this point the column's
                    // ReadOnly reflects only the period check.
                    VerifyEditableQuantity(dataGridView);
                }
            }
        }

        private void VerifyEditableQuantity(WICDataGridView theGrid)
        {
            // Leaves every cell as it is when the quantity column is already read-only.
            if (!theGrid.Columns[GridColumns.colQuantityToBeIssued].ReadOnly)
            {
                foreach (DataGridViewRow aRow in theGrid.Rows)
                {
                    decimal foodpackageQuantity;

                    // Rows whose food package quantity parses to zero, such as "0" or "0.00", get
                    // a read-only quantity cell. Values that do not parse leave the row editable.
                    if (decimal.TryParse(aRow.Cells[GridColumns.colFoodPackageQuantity].Value.ToString(), out foodpackageQuantity))
                    {
                        if (foodpackageQuantity == 0m)
                        {
                            aRow.Cells[GridColumns.colQuantityToBeIssued].ReadOnly = true;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container along with the components it holds.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region PRIVATE FIELDS

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The Presenter for this view.
        /// </summary>
        private EUBalanceToIssuePopupPresenter _presenter;

        /// <summary>
        /// The Reason
        /// </summary>
        private string _comment = string.Empty;
        /// <summary>
        /// Reason index stashed on entering the original state and restored on leaving it. -1 means
        /// nothing is stashed.
        /// </summary>
        private int _adjReasonIndex = -1;

        /// <summary>
        /// True when the user holds the execute right on issuing benefits; set in OnShown.
        /// </summary>
        private bool _canIssueBenefits;

        #endregion

        #region WINDOWS FORM DESIGNER

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.hlpHelp = new System.Windows.Forms.HelpProvider();
            this.lblReason = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblEconomicUnit = new System.Windows.Forms.Label();
            this.lblEconomicUnitName = new System.Windows.Forms.Label();
            this.lblPanNr = new System.Windows.Forms.Label();
            this.lblPan = new System.Windows.Forms.Label();
            this.lblEconomicUnitNr = new System.Windows.Forms.Label();
            this.lblEUNr = new System.Windows.Forms.Label();
            this.btnWriteIssueCard = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnVerify = new System.Windows.Forms.Button();
            this.tabFoodBenefitsAlerts = new System.Windows.Forms.TabPage();
            this.rtbFoodBenefitsAlerts = new System.Windows.Forms.RichTextBox();
            this.tabFBAlerts = new System.Windows.Forms.TabControl();
            this.wicTransPanel = new TALMEBEX.Infrastructure.Control.WICTransparentPanel();
            this.wicDataGridView1 = new TALMEBEX.Infrastructure.Control.WICDataGridView();
            this.colFoodDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUOM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFoodPackageQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReturnedFormulaQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCBCQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colB2IQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUndistQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDirectShip = new System.Windows.Forms.DataGridViewImageColumn();
            this.colPurchasedQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCurrentBalance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQuantityToBeIssued = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.wicCboAdjReason = new TALMEBEX.Infrastructure.Control.WICComboBox();
            this.extPopupBase = new TALMEBEX.Infrastructure.Control.WICExtender(this.components);
            this.btnVerifyTest = new System.Windows.Forms.Button();
            this.tabFoodBenefitsAlerts.SuspendLayout();
            this.tabFBAlerts.SuspendLayout();
            this.wicTransPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wicDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModifiedUser
            // 
            this.lblModifiedUser.Location = new System.Drawing.Point(221, 494);
            this.extPopupBase.SetNeverResize(this.lblModifiedUser, false);
            this.extPopupBase.SetRequired(this.lblModifiedUser, false);
            this.lblModifiedUser.UseMnemonic = false;
            // 
            // lblModifiedDate
            // 
            this.lblModifiedDate.Location = new System.Drawing.Point(849, 496);
            this.extPopupBase.SetNeverResize(this.lblModifiedDate, false);
            this.extPopupBase.SetRequired(this.lblModifiedDate, false);
            this.lblModifiedDate.UseMnemonic = false;
            // 
            // hlpHelp
            // 
            this.hlpHelp.HelpNamespace = "TALMEBEX_Help.chm";
            // 
            // lblReason
            // 
            this.lblReason.AutoSize = true;
            this.lblReason.Location = new System.Drawing.Point(631, 270);
            this.lblReason.Name = "lblReason";
            this.extPopupBase.SetNeverResize(this.lblReason, false);
            this.extPopupBase.SetRequired(this.lblReason, false);
            this.lblReason.Size = new System.Drawing.Size(43, 13);
            this.lblReason.TabIndex = 13;
            this.lblReason.Text = "Reason";
            this.lblReason.UseMnemonic = false;
            // 
            // lblComment
            // 
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(622, 301);
            this.lblComment.Name = "lblComment";
            this.extPopupBase.SetNeverResize(this.lblComment, false);
            this.extPopupBase.SetRequired(this.lblComment, false);
            this.lblComment.Size = new System.Drawing.Size(52, 13);
            this.lblComment.TabIndex = 14;
            this.lblComment.Text = "Comment";
            this.lblComment.UseMnemonic = false;
            // 
            // lblEconomicUnit
            // 
            this.lblEconomicUnit.AutoSize = true;
            this.lblEconomicUnit.Location = new System.Drawing.Point(15, 25);
            this.lblEconomicUnit.Name = "lblEconomicUnit";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnit, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnit, false);
            this.lblEconomicUnit.Size = new System.Drawing.Size(77, 13);
            this.lblEconomicUnit.TabIndex = 18;
            this.lblEconomicUnit.Text = "Economic Unit:";
            this.lblEconomicUnit.UseMnemonic = false;
            // 
            // lblEconomicUnitName
            // 
            this.lblEconomicUnitName.AutoSize = true;
            this.lblEconomicUnitName.Location = new System.Drawing.Point(98, 25);
            this.lblEconomicUnitName.Name = "lblEconomicUnitName";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnitName, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnitName, false);
            this.lblEconomicUnitName.Size = new System.Drawing.Size(52, 13);
            this.lblEconomicUnitName.TabIndex = 19;
            this.lblEconomicUnitName.Text = "John Doe";
            this.lblEconomicUnitName.UseMnemonic = false;
            // 
            // lblPanNr
            // 
            this.lblPanNr.AutoSize = true;
            this.lblPanNr.Location = new System.Drawing.Point(73, 8);
            this.lblPanNr.Name = "lblPanNr";
            this.extPopupBase.SetNeverResize(this.lblPanNr, false);
            this.extPopupBase.SetRequired(this.lblPanNr, false);
            this.lblPanNr.Size = new System.Drawing.Size(107, 13);
            this.lblPanNr.TabIndex = 21;
            this.lblPanNr.Text = "00000000-00000000";
            this.lblPanNr.UseMnemonic = false;
            // 
            // lblPan
            // 
            this.lblPan.AutoSize = true;
            this.lblPan.Location = new System.Drawing.Point(15, 8);
            this.lblPan.Name = "lblPan";
            this.extPopupBase.SetNeverResize(this.lblPan, false);
            this.extPopupBase.SetRequired(this.lblPan, false);
            this.lblPan.Size = new System.Drawing.Size(31, 13);
            this.lblPan.TabIndex = 20;
            this.lblPan.Text = "PAN:";
            this.lblPan.UseMnemonic = false;
            // 
            // lblEconomicUnitNr
            // 
            this.lblEconomicUnitNr.AutoSize = true;
            this.lblEconomicUnitNr.Location = new System.Drawing.Point(684, 25);
            this.lblEconomicUnitNr.Name = "lblEconomicUnitNr";
            this.extPopupBase.SetNeverResize(this.lblEconomicUnitNr, false);
            this.extPopupBase.SetRequired(this.lblEconomicUnitNr, false);
            this.lblEconomicUnitNr.Size = new System.Drawing.Size(55, 13);
            this.lblEconomicUnitNr.TabIndex = 23;
            this.lblEconomicUnitNr.Text = "12324555";
            this.lblEconomicUnitNr.UseMnemonic = false;
            // 
            // lblEUNr
            // 
            this.lblEUNr.AutoSize = true;
            this.lblEUNr.Location = new System.Drawing.Point(615, 25);
            this.lblEUNr.Name = "lblEUNr";
            this.extPopupBase.SetNeverResize(this.lblEUNr, false);
            this.extPopupBase.SetRequired(this.lblEUNr, false);
            this.lblEUNr.Size = new System.Drawing.Size(64, 13);
            this.lblEUNr.TabIndex = 22;
            this.lblEUNr.Text = "EU Number:";
            this.lblEUNr.UseMnemonic = false;
            // 
            // btnWriteIssueCard
            // 
            this.btnWriteIssueCard.Location = new System.Drawing.Point(17, 267);
            this.btnWriteIssueCard.Name = "btnWriteIssueCard";
            this.btnWriteIssueCard.Size = new System.Drawing.Size(88, 23);
            this.btnWriteIssueCard.TabIndex = 9;
            this.btnWriteIssueCard.Text = "Write to Card";
            this.btnWriteIssueCard.UseVisualStyleBackColor = true;
            this.btnWriteIssueCard.Click += new System.EventHandler(this.btnWriteIssueCard_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(17, 325);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnVerify
            // 
            this.btnVerify.Location = new System.Drawing.Point(17, 296);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(75, 23);
            this.btnVerify.TabIndex = 11;
            this.btnVerify.Text = "Verif&y";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // tabFoodBenefitsAlerts
            // 
            this.tabFoodBenefitsAlerts.Controls.Add(this.rtbFoodBenefitsAlerts);
            this.tabFoodBenefitsAlerts.Location = new System.Drawing.Point(4, 22);
            this.tabFoodBenefitsAlerts.Name = "tabFoodBenefitsAlerts";
            this.tabFoodBenefitsAlerts.Padding = new System.Windows.Forms.Padding(3);
            this.tabFoodBenefitsAlerts.Size = new System.Drawing.Size(883, 112);
            this.tabFoodBenefitsAlerts.TabIndex = 0;
            this.tabFoodBenefitsAlerts.Text = "Food Benefits Alerts";
            this.tabFoodBenefitsAlerts.UseVisualStyleBackColor = true;
            // 
            // rtbFoodBenefitsAlerts
            // 
            this.rtbFoodBenefitsAlerts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbFoodBenefitsAlerts.Location = new System.Drawing.Point(-1, 4);
            this.rtbFoodBenefitsAlerts.Name = "rtbFoodBenefitsAlerts";
            this.rtbFoodBenefitsAlerts.ReadOnly = true;
            this.rtbFoodBenefitsAlerts.Size = new System.Drawing.Size(878, 103);
            this.rtbFoodBenefitsAlerts.TabIndex = 15;
            this.rtbFoodBenefitsAlerts.Text = "";
            // 
            // tabFBAlerts
            // 
            this.tabFBAlerts.Controls.Add(this.tabFoodBenefitsAlerts);
            this.tabFBAlerts.Location = new System.Drawing.Point(17, 355);
            this.tabFBAlerts.Name = "tabFBAlerts";
            this.tabFBAlerts.SelectedIndex = 0;
            this.tabFBAlerts.Size = new System.Drawing.Size(891, 138);
            this.tabFBAlerts.TabIndex = 17;
            // 
            // wicTransPanel
            // 
            this.wicTransPanel.AutoScroll = true;
            this.wicTransPanel.Controls.Add(this.wicDataGridView1);
            this.wicTransPanel.Location = new System.Drawing.Point(17, 41);
            this.wicTransPanel.Name = "wicTransPanel";
            this.wicTransPanel.Size = new System.Drawing.Size(887, 217);
            this.wicTransPanel.TabIndex = 25;
            this.wicTransPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.wicTransPan_Paint);
            // 
            // wicDataGridView1
            // 
            this.wicDataGridView1.AddRowButton = null;
            this.wicDataGridView1.AllowUserToAddRows = false;
            this.wicDataGridView1.AllowUserToDeleteRows = false;
            this.wicDataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.wicDataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.wicDataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wicDataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.wicDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.wicDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFoodDescription,
            this.colUOM,
            this.colFoodPackageQuantity,
            this.colReturnedFormulaQuantity,
            this.colCBCQuantity,
            this.colB2IQuantity,
            this.colUndistQuantity,
            this.colDirectShip,
            this.colPurchasedQuantity,
            this.colCurrentBalance,
            this.colQuantityToBeIssued});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wicDataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
            this.wicDataGridView1.EnableHeadersVisualStyles = false;
            this.wicDataGridView1.Location = new System.Drawing.Point(0, 16);
            this.wicDataGridView1.MultiSelect = false;
            this.wicDataGridView1.Name = "wicDataGridView1";
            this.wicDataGridView1.RemoveRowButton = null;
            this.wicDataGridView1.RowEditing = -1;
            this.wicDataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.wicDataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.wicDataGridView1.RowHeadersWidth = 21;
            this.wicDataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.CadetBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.wicDataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.wicDataGridView1.RowValid = true;
            this.wicDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.wicDataGridView1.Size = new System.Drawing.Size(881, 167);
            this.wicDataGridView1.TabIndex = 24;
            this.wicDataGridView1.Visible = false;
            this.wicDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.wicDataGridView1_CellContentClick);
            // 
            // colFoodDescription
            // 
            this.colFoodDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colFoodDescription.DataPropertyName = "FoodDescription";
            this.colFoodDescription.HeaderText = "Food Item Cat / Subcat / Description";
            this.colFoodDescription.Name = "colFoodDescription";
            this.colFoodDescription.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colFoodDescription.Width = 250;
            // 
            // colUOM
            // 
            this.colUOM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colUOM.DataPropertyName = "UOM";
            this.colUOM.HeaderText = "UOM";
            this.colUOM.Name = "colUOM";
            this.colUOM.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colUOM.Width = 40;
            // 
            // colFoodPackageQuantity
            // 
            this.colFoodPackageQuantity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colFoodPackageQuantity.DataPropertyName = "FoodPackageQuantity";
            this.colFoodPackageQuantity.HeaderText = "Food Package";
            this.colFoodPackageQuantity.Name = "colFoodPackageQuantity";
            this.colFoodPackageQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colFoodPackageQuantity.Width = 55;
            // 
            // colReturnedFormulaQuantity
            // 
            this.colReturnedFormulaQuantity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colReturnedFormulaQuantity.DataPropertyName = "ReturnedFormulaQuantity";
            this.colReturnedFormulaQuantity.HeaderText = "Returned Formula";
            this.colReturnedFormulaQuantity.Name = "colReturnedFormulaQuantity";
            this.colReturnedFormulaQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colReturnedFormulaQuantity.Width = 60;
            // 
            // colCBCQuantity
            // 
            this.colCBCQuantity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colCBCQuantity.DataPropertyName = "CBCQuantity";
            this.colCBCQuantity.HeaderText = "CBC";
            this.colCBCQuantity.Name = "colCBCQuantity";
            this.colCBCQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colCBCQuantity.Width = 55;
            // 
            // colB2IQuantity
            // 
            this.colB2IQuantity.DataPropertyName = "B2IQuantity";
            this.colB2IQuantity.HeaderText = "B2I";
            this.colB2IQuantity.Name = "colB2IQuantity";
            this.colB2IQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colB2IQuantity.Width = 55;
            // 
            // colUndistQuantity
            // 
            this.colUndistQuantity.DataPropertyName = "UndistributedQuantity";
            this.colUndistQuantity.HeaderText = "Undist";
            this.colUndistQuantity.Name = "colUndistQuantity";
            this.colUndistQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colUndistQuantity.Width = 55;
            // 
            // colDirectShip
            // 
            this.colDirectShip.DataPropertyName = "DirectShip";
            this.colDirectShip.HeaderText = "Direct Ship";
            this.colDirectShip.Name = "colDirectShip";
            this.colDirectShip.ReadOnly = true;
            this.colDirectShip.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colDirectShip.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colDirectShip.Width = 55;
            // 
            // colPurchasedQuantity
            // 
            this.colPurchasedQuantity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colPurchasedQuantity.DataPropertyName = "PurchasedQuantity";
            this.colPurchasedQuantity.HeaderText = "Purchased";
            this.colPurchasedQuantity.Name = "colPurchasedQuantity";
            this.colPurchasedQuantity.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colPurchasedQuantity.Width = 60;
            // 
            // colCurrentBalance
            // 
            this.colCurrentBalance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colCurrentBalance.DataPropertyName = "CurrentBalance";
            this.colCurrentBalance.HeaderText = "Current Balance";
            this.colCurrentBalance.Name = "colCurrentBalance";
            this.colCurrentBalance.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colCurrentBalance.Width = 50;
            // 
            // colQuantityToBeIssued
            // 
            this.colQuantityToBeIssued.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colQuantityToBeIssued.DataPropertyName = "QuantityToBeIssuedText";
            this.colQuantityToBeIssued.HeaderText = "To Be Issued";
            this.colQuantityToBeIssued.Name = "colQuantityToBeIssued";
            this.colQuantityToBeIssued.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // txtComment
            // 
            this.extPopupBase.SetCanBeNegative(this.txtComment, false);
            this.extPopupBase.SetIntegerLength(this.txtComment, 0);
            this.txtComment.Location = new System.Drawing.Point(680, 298);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(223, 20);
            this.txtComment.TabIndex = 12;
            this.extPopupBase.SetValueType(this.txtComment, default(TALMEBEX.Infrastructure.Control.AcceptedType));
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            // 
            // wicCboAdjReason
            // 
            this.wicCboAdjReason.AllowNull = false;
            this.wicCboAdjReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wicCboAdjReason.FormattingEnabled = true;
            this.wicCboAdjReason.Location = new System.Drawing.Point(680, 267);
            this.wicCboAdjReason.MyActiveList = null;
            this.wicCboAdjReason.MyList = null;
            this.wicCboAdjReason.Name = "wicCboAdjReason";
            this.wicCboAdjReason.ReadOnly = false;
            this.wicCboAdjReason.Size = new System.Drawing.Size(223, 21);
            this.wicCboAdjReason.TabIndex = 8;
            this.wicCboAdjReason.Type = default(TALMEBEX.Infrastructure.Control.AcceptedType);
            this.wicCboAdjReason.SelectionChangeCommitted += new System.EventHandler(this.wicCboAdjReason_SelectionChangeCommitted);
            // 
            // btnVerifyTest
            // 
            this.btnVerifyTest.Location = new System.Drawing.Point(117, 296);
            this.btnVerifyTest.Name = "btnVerifyTest";
            this.btnVerifyTest.Size = new System.Drawing.Size(102, 23);
            this.btnVerifyTest.TabIndex = 26;
            this.btnVerifyTest.Text = "Verify &Test";
            this.btnVerifyTest.UseVisualStyleBackColor = true;
            this.btnVerifyTest.Visible = false;
            // 
            // EUBalanceToIssuePopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(920, 539);
            this.ControlBox = false;
            this.Controls.Add(this.btnVerifyTest);
            this.Controls.Add(this.wicTransPanel);
            this.Controls.Add(this.lblEconomicUnitNr);
            this.Controls.Add(this.lblEUNr);
            this.Controls.Add(this.lblPanNr);
            this.Controls.Add(this.lblPan);
            this.Controls.Add(this.lblEconomicUnitName);
            this.Controls.Add(this.lblEconomicUnit);
            this.Controls.Add(this.tabFBAlerts);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblReason);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnVerify);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnWriteIssueCard);
            this.Controls.Add(this.wicCboAdjReason);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.hlpHelp.SetHelpKeyword(this, "/Clinic_Services_Panels/Clinic_Services_Food_Benefits_(EBT)_Panels/economic_unit_balance_to_issue_popup.htm");
            this.hlpHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "EUBalanceToIssuePopup";
            this.hlpHelp.SetShowHelp(this, true);
            this.Text = "Economic Unit Balance-to-Issue";
            this.Controls.SetChildIndex(this.wicCboAdjReason, 0);
            this.Controls.SetChildIndex(this.btnWriteIssueCard, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnVerify, 0);
            this.Controls.SetChildIndex(this.txtComment, 0);
            this.Controls.SetChildIndex(this.lblReason, 0);
            this.Controls.SetChildIndex(this.lblComment, 0);
            this.Controls.SetChildIndex(this.tabFBAlerts, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnit, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnitName, 0);
            this.Controls.SetChildIndex(this.lblPan, 0);
            this.Controls.SetChildIndex(this.lblPanNr, 0);
            this.Controls.SetChildIndex(this.lblEUNr, 0);
            this.Controls.SetChildIndex(this.lblEconomicUnitNr, 0);
            this.Controls.SetChildIndex(this.lblModifiedDate, 0);
            this.Controls.SetChildIndex(this.lblModifiedUser, 0);
            this.Controls.SetChildIndex(this.wicTransPanel, 0);
            this.Controls.SetChildIndex(this.btnVerifyTest, 0);
            this.tabFoodBenefitsAlerts.ResumeLayout(false);
            this.tabFBAlerts.ResumeLayout(false);
            this.wicTransPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wicDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.HelpProvider hlpHelp;
        private TALMEBEX.Infrastructure.Control.WICComboBox wicCboAdjReason;
        private System.Windows.Forms.Button btnWriteIssueCard;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label lblReason;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblEconomicUnit;
        private System.Windows.Forms.Label lblEconomicUnitName;
        private System.Windows.Forms.Label lblPanNr;
        private System.Windows.Forms.Label lblPan;
        private System.Windows.Forms.Label lblEconomicUnitNr;
        private System.Windows.Forms.Label lblEUNr;
        private System.Windows.Forms.TabPage tabFoodBenefitsAlerts;
        private System.Windows.Forms.RichTextBox rtbFoodBenefitsAlerts;
        private System.Windows.Forms.TabControl tabFBAlerts;
        private WICTransparentPanel wicTransPanel;
        /// <summary>
        /// Hidden template grid: each period grid copies its styles through CloneStyles, and its
        /// height sets the spacing between the stacked grids.
        /// </summary>
        private WICDataGridView wicDataGridView1;
        /// <summary>
        /// Extender that attaches per-control input rules; Grid_EditingControlShowing uses it to
        /// set the value type and integer length for each editing box.
        /// </summary>
        internal WICExtender extPopupBase;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFoodDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUOM;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFoodPackageQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colReturnedFormulaQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCBCQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colB2IQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUndistQuantity;
        private System.Windows.Forms.DataGridViewImageColumn colDirectShip;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPurchasedQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCurrentBalance;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQuantityToBeIssued;
        private System.Windows.Forms.Button btnVerifyTest;

        /// <summary>
        /// The field string names
        /// </summary>
        private static class GridColumns
        {
            /// <summary>
            /// Each value matches a column Name set in InitializeComponent. The string indexers on
            /// Columns find columns by these names, so renaming a designer column needs the same
            /// change here.
            /// </summary>
            public const string colFoodDescription = "colFoodDescription";
            public const string colUOM = "colUOM";
            public const string colFoodPackageQuantity = "colFoodPackageQuantity";
            public const string colReturnedFormulaQuantity = "colReturnedFormulaQuantity";
            public const string colCBCQuantity = "colCBCQuantity";
            public const string colB2IQuantity = "colB2IQuantity";
            public const string colUndistQuantity = "colUndistQuantity";
            public const string colDirectShip = "colDirectShip";
            public const string colPurchasedQuantity = "colPurchasedQuantity";
            public const string colCurrentBalance = "colCurrentBalance";
            public const string colQuantityToBeIssued = "colQuantityToBeIssued";
        }

        /// <summary>
        /// Grid constants
        /// </summary>
        private static class Constants
        {
            public const int Header_Width = 325;
            public const int Header_Width_Padding = 24;
            public const int Grid_Height_Padding = 35;
            public const int Header_Height_Padding = 15;

        }
        #endregion
    }
}
