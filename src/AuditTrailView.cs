/*
 * Shows the audit trail of food benefit issuances for an economic unit and prints balance sheets
 * from it. The presenter is injected through the Presenter setter, which links itself back to this
 * view. OnLoad checks with the presenter before letting it fill the view, and BindData binds the
 * combos and tree from presenter lists. Changing the economic unit or the archive option clears
 * the tree and calls BuildTree for the current index, then rebinds the date-range combo to
 * _printbucketList. Printing gathers matching issued foods into _hPrintIssueFoodList, sorted by
 * category and subcategory, before PrintDocument1.Print runs.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Control;
using TALMEBEX.FoodRuleController.Interface;
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.WICExtensions;
using TALMEBEX.ClinicServicesDataModule.Interface;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using System.Linq;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView : BaseClass_Form, IAuditTrialView
    {
        /// <summary>
        /// Set only through the Presenter property; OnLoad and every handler dereference it, so
        /// injection must happen before the form loads.
        /// </summary>
        private AuditTrialViewPresenter _presenter;
        /// <summary>
        /// TopLevel is cleared so the form can be placed inside another container as a child
        /// control instead of opening as its own window.
        /// </summary>
        public AuditTrailView() : base()
        {

            //This call is required by the Windows Form Designer.
            TopLevel = false;
            InitializeComponent();
        }

        #region Dependency Injection

        /// <summary>
        /// With CreateNew, ObjectBuilder builds a fresh presenter and passes it here; assigning
        /// View lets the presenter reach this form through IAuditTrialView.
        /// </summary>
        [CreateNew()]
        public AuditTrialViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// When the presenter reports no data, base.OnLoad is never called, so Load subscribers do
        /// not run and the input controls stay disabled. _screenLoaded is set only after either
        /// branch finishes, so selection changes raised during loading skip the presenter update.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            if (_presenter.IsDataAvailable())
            {
                _presenter.OnViewReady();
                base.OnLoad(e);

                // Guid.Empty means no unit is chosen. Setting SelectedValue raises
                // SelectedIndexChanged, and because _screenLoaded is still false the handler
                // rebuilds the tree without changing presenter state.
                if (_presenter.SelectedEconomicUnit != Guid.Empty)
                {
                    cboEconomicUnit.SelectedValue = _presenter.SelectedEconomicUnit;
                }

                cUserApplicationSettings userAppSettings = _presenter.userAppSettings;
                // The archive option is unavailable for a disconnected login or when ConnecetdNDT
                // is set.
                bool bIn = userAppSettings.IsDisconnectedLogin || userAppSettings.ConnecetdNDT;

                chkIncludeArchive.Enabled = !bIn;
            }
            else
            {
                // The tree and the cancel-remote button are left as they are; only the selection
                // and print controls are disabled.
                this.chkIncludeArchive.Enabled = false;
                this.cmdPrintBalance.Enabled = false;
                this.cboEconomicUnit.Enabled = false;
                this.cboIssuanceDtRange.Enabled = false;
            }
            _screenLoaded = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            //Focus on the triview
            this.treAudit.Focus();
        }

        #endregion

            #region Override

        #region IAuditTrialView Members
        public void BindData()
        {
            // Printing is disabled at the start of each bind.
            this.cmdPrintBalance.Enabled = false;
            _issueDay = _presenter.IssueStartDay;

            // The selected family is saved first because assigning DataSource below can raise
            // SelectedIndexChanged. Once _screenLoaded is true, that handler may reset
            // SelectedIncomeFamily to null, so the saved value is restored afterward.
            cIncomeFamily tmpIncome = null;
            if (_presenter.SelectedIncomeFamily != null)
            {
                tmpIncome = _presenter.SelectedIncomeFamily;
            }

            //Create Economic Unit vs Income Family combobox 
            this.cboEconomicUnit.DataBindings.Clear();
            this.cboEconomicUnit.ValueMember = "ID";
            this.cboEconomicUnit.DisplayMember = "DescriptionNumberAndStatus";
            this.cboEconomicUnit.DataSource = _presenter.EconomicUnits;
            cboEconomicUnit.MyList = _presenter.EconomicUnits;
            cboEconomicUnit.MyActiveList = _presenter.EconomicUnits;

            if (tmpIncome != null)
            {
                _presenter.SelectedIncomeFamily = tmpIncome;
            }

            if (_presenter.SelectedIncomeFamily != null)
            {
                cboEconomicUnit.SelectedValue = _presenter.SelectedIncomeFamily.ID;
            }

            treAudit.DataBindings.Clear();
            treAudit.DisplayMember = "IssueDt";
            treAudit.ValueMember = "ID";

            // Group nodes show DateRange and reach their children through the cEBTIssuedFoodList
            // relation, while child nodes show IssueDt with ID as value.
            treAudit.Group.DisplayMember = "DateRange";
            treAudit.Group.ValueMember = "ID";
            treAudit.Group.RelationName = "cEBTIssuedFoodList";

            _foodItems = _presenter.AllFoodItems;
            _detailProducts = _presenter.AllDetailProduct;

            // The combo is bound through _bsDateRange so later handlers can swap the list and call
            // ResetBindings. Both members are DateRange, so the combo text is the range string
            // that cmdPrintBalance_Click splits on '-'.
            _bsDateRange.DataSource = _printbucketList;

            cboIssuanceDtRange.DataSource = _bsDateRange;
            cboIssuanceDtRange.DisplayMember = "DateRange";
            cboIssuanceDtRange.ValueMember = "DateRange";

            // The button is shown only while the presenter reports pending remote issuances, and
            // its visibility follows its enabled state.
            btnCancelOffline.Enabled = _presenter.PendingRemoteIssuances();
            btnCancelOffline.Visible = btnCancelOffline.Enabled;
        }
        #endregion

        #region Event Handler

        public void cboEconomicUnit_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Before the form has loaded, presenter state is left alone; the tree is still rebuilt
            // below.
            if (_screenLoaded)
            {
                // This unboxing cast throws if SelectedValue is null, for example when nothing is
                // selected.
                Guid tmpEconomicUnit = (Guid)cboEconomicUnit.SelectedValue;

                if (_presenter.SelectedEconomicUnit != tmpEconomicUnit)
                {
                    //when a new EU is selected, set the SelectedEconomicUnit and SelectedIncomeFamily to null
                    _presenter.SelectedEconomicUnit = tmpEconomicUnit;
                    // The family is cleared first, so it stays null when no family in
                    // CurrentBenefitFamily.cIncomeFamilyList has a matching ID.
                    _presenter.SelectedIncomeFamily = null;
                    //loop through the Economic Unit list to find the selected one
                    foreach (cIncomeFamily item in _presenter.CurrentBenefitFamily.cIncomeFamilyList)
                    {
                        if (item.ID == tmpEconomicUnit)
                        {
                            _presenter.SelectedIncomeFamily = item;
                            break;
                        }
                    }
                }
            }
            // The tree is rebuilt on every change, including changes raised while the form is
            // loading.
            treAudit.Nodes.Clear();
            BuildTree(cboEconomicUnit.SelectedIndex);

            // Reassigning DataSource and then calling ResetBindings(false) makes the combo reread
            // _printbucketList, which may now be a different list instance.
            _bsDateRange.DataSource = _printbucketList;
            this._bsDateRange.ResetBindings(false);

            btnCancelOffline.Enabled = _presenter.PendingRemoteIssuances();
            btnCancelOffline.Visible = btnCancelOffline.Enabled;
        }

        /// <summary>
        /// Fills _hPrintIssueFoodList for the chosen range, or for every bucket when "All
        /// Remaining" is chosen, then sends the document to the printer.
        /// </summary>
        public void cmdPrintBalance_Click(object sender, EventArgs e)
        {
            // These start values are placeholders that each branch overwrites before use.
            DateTime startDate = DateTime.Now, endDate = DateTime.Now;

            ClientList<cMyIssuedFoodList> issuanceList = new ClientList<cMyIssuedFoodList>();
            // Used to count each bucket only once in _linesPrintDates. For example, if buckets 0
            // and 2 have printable items and bucket 1 has none, the count ends at 2.
            int lastCountedBucket = -1;
            _linesPrintDates = 0;
            // The flag stays true only for the duration of this method and is reset at the end.
            _PrintLongDc = true;

            _hPrintIssueFoodList.Clear();
            _participantCertEndLines.Clear();

            //For Print all

            if (cboIssuanceDtRange.Text == "All Remaining")
            {
                // This counts every bucket, including any that the 1900 check below skips.
                issuanceHeaderCount = _printbucketList.Count;

                for (int i = 0; i <= _printbucketList.Count - 1; i++)
                {

                    startDate = _printbucketList[i].StartDt;
                    endDate = _printbucketList[i].EndtDt;

                    // Buckets whose start date formats as 01/01/1900 are skipped, so no print data
                    // is built for them.
                    if (startDate.ToString("MM/dd/yyyy") != "01/01/1900")
                    {
                        // The loop then reads hPrintBalIssueFoodList. Only entries whose dates
                        // fall exactly on this bucket's start and end days are kept.
                        this.BuildPrintData(startDate, endDate);
                        foreach (cMyIssuedFoodList tmpissuedFood in hPrintBalIssueFoodList.Values)
                        {
                            // An item is kept only if it has positive Units and an empty Direct
                            // value or one equal to "NO". The non-short-circuit & evaluates all
                            // three comparisons.
                            if ((tmpissuedFood.StartDt.Date == startDate.Date) & (tmpissuedFood.EndDt.Date == endDate.Date) & tmpissuedFood.Units > 0)
                            {
                                if (string.IsNullOrWhiteSpace(tmpissuedFood.Direct) || WICExtensions.IsEqual(tmpissuedFood.Direct, "NO"))
                                {
                                    if (lastCountedBucket != i)
                                    {
                                        lastCountedBucket = i;
                                        _linesPrintDates = _linesPrintDates + 1;
                                    }
                                    issuanceList.Add(tmpissuedFood);
                                }
                            }
                        }
                    }
                    //Sort here
                    issuanceList.Sort(SortByCategoryAndSubCategory);
                    // Each bucket is sorted on its own and then appended, so the output stays in
                    // bucket order, sorted by category within each bucket. issuanceList is cleared
                    // before the next bucket.
                    for (int j = 0; j <= issuanceList.Count - 1; j++)
                    {
                        _hPrintIssueFoodList.Add(issuanceList[j]);
                    }
                    issuanceList.Clear();
                }
                // Printing is attempted only for a valid printer. Exceptions from Print are shown
                // as a message and are not rethrown.
                if (this.PrintDocument1.PrinterSettings.IsValid)
                {
                    try
                    {
                        this.PrintDocument1.Print();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("There was an error printing the receipt. Please check your printer settings.", "Print Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Can't find printer", "Audit Trail");
                }

            }
            else
            {
                // Otherwise the text is expected to be "start-end" and each half is parsed with
                // DateTime.Parse. Text without '-' leaves only one element, so dt[1] throws.
                string[] dt = cboIssuanceDtRange.Text.Split('-');
                startDate = DateTime.Parse(dt[0]);
                endDate = DateTime.Parse(dt[1]);


                this.BuildPrintData(startDate, endDate);
                // A single range prints exactly one date line.
                _linesPrintDates = 1;

                foreach (cMyIssuedFoodList tmpissuedFood in this.hPrintBalIssueFoodList.Values)
                {
                    if ((tmpissuedFood.StartDt.Date == startDate.Date) & (tmpissuedFood.EndDt.Date == endDate.Date) & tmpissuedFood.Units > 0)
                    {
                        if (string.IsNullOrWhiteSpace(tmpissuedFood.Direct) || WICExtensions.IsEqual(tmpissuedFood.Direct, "NO"))
                        {
                            _hPrintIssueFoodList.Add(tmpissuedFood);
                        }
                    }
                }

                // Unlike the "All Remaining" path, the whole list is sorted once.
                _hPrintIssueFoodList.Sort(SortByCategoryAndSubCategory);

                issuanceList.Clear();

                if (this.PrintDocument1.PrinterSettings.IsValid)
                {
                    try
                    {
                        this.PrintDocument1.Print();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("There was an error printing the receipt. Please check your printer settings.", "Print Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Can't find printer", "Audit Trail");
                }
            }
            // The flag is cleared even after a print error, because the catch blocks do not
            // rethrow.
            _PrintLongDc = false;
        }

        /// <summary>
        /// Rebuilds the tree and date-range list just as the economic unit handler does, but
        /// without updating the presenter or the cancel-remote button.
        /// </summary>
        public void chkIncludeArchive_CheckedChanged(object sender, EventArgs e)
        {
            this.treAudit.Nodes.Clear();
            BuildTree(cboEconomicUnit.SelectedIndex);

            _bsDateRange.DataSource = _printbucketList;
            _bsDateRange.ResetBindings(false);
        }

        public void btnCancelOffline_Click(object sender, EventArgs e)
        {
            _presenter.CancelRemoteBenefits();
        }

        /// <summary>
        /// A node's Tag holds the Guid string used as the key into _cardContentXML. Nodes with a
        /// null or blank tag are ignored.
        /// </summary>
        public void treAudit_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if(e.Node.Tag != null && !string.IsNullOrWhiteSpace(e.Node.Tag.ToString()))
            {
                // new Guid throws for a tag that is not a Guid, and the dictionary indexer throws
                // if no XML was stored for that key.
                string cardContentData = _cardContentXML[new Guid(e.Node.Tag.ToString())];
                _presenter.LoadCardContentXML(cardContentData);
            }
        }
        #endregion
        #endregion

        #region Local variables
        /// <summary>
        /// Replaced in BindData with the presenter's AllFoodItems and AllDetailProduct lists.
        /// </summary>
        private ClientList<cFIFoodItem> _foodItems = new ClientList<cFIFoodItem>();
        private ClientList<cDetailProductReadOnly> _detailProducts = new ClientList<cDetailProductReadOnly>();

        /// <summary>
        /// Cleared and refilled on each print with the entries to print.
        /// </summary>
        private ClientList<cMyIssuedFoodList> _hPrintIssueFoodList = new ClientList<cMyIssuedFoodList>();

        private SortedList<string, string> _participantCertEndLines = new SortedList<string, string>();
        /// <summary>
        /// Set to the bucket count only on the "All Remaining" path; a single-range print leaves
        /// its previous value.
        /// </summary>
        int issuanceHeaderCount = 1;

        private bool _GridALastColor;
        private bool _GridBLastColor;
        private bool _GridBalanceLastColor;

        private BindingSource _bsDateRange = new BindingSource();
        private bool _PrintLongDc;
        private bool _bBalancePrinted4PurchaseOrAdjustment;
        /// <summary>
        /// Starts as null and is bound to _bsDateRange as it is.
        /// </summary>
        private ClientList<cMyBucketDateRange> _printbucketList = null;
        private bool _screenLoaded = false;
        /// <summary>
        /// Maps tree node Guids to the card content XML passed to the presenter when a node is
        /// selected.
        /// </summary>
        Dictionary<Guid, string> _cardContentXML = new Dictionary<Guid, string>();
        private int _linesPrintDates;
        private short _foodLineRowPos;
        private short _partLineRowPos;

        #endregion

        #region Local Function & Subroutines

        /// <summary>
        /// Taken from the presenter's IssueStartDay in BindData.
        /// </summary>
        private int _issueDay = 1;

        /// <summary>
        /// Read by cmdPrintBalance_Click after each BuildPrintData call; its values are
        /// cMyIssuedFoodList entries.
        /// </summary>
        Hashtable hPrintBalIssueFoodList = new Hashtable();
        #endregion

        #region Printing
        double _TotalNoOfPages = 1;
        short _rowsPerPage = 36;
        int _iCurrentPage = 1;
        int _rowHeight = 20;
        int _headerHeight = 30;
        int _topHeight = 100;



        /// <summary>
        /// Custom compare function for sorting EBT issued food list by Category and Sub Category.
        /// </summary>
        public int SortByCategoryAndSubCategory(cMyIssuedFoodList x, cMyIssuedFoodList y)
        {
            // A null item sorts before any non-null one. Otherwise items order by CategoryNr and
            // then by SubCategoryNr, both ascending. For example, (2,5) compared with (2,3)
            // returns 1.
            int retVal = 0;
            if (x == null)
            {
                if (y == null)
                {
                    retVal = 0;
                }
                else
                {
                    retVal = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    retVal = 1;
                }
                else
                {
                    if (x.CategoryNr > y.CategoryNr)
                    {
                        retVal = 1;
                    }
                    else if (y.CategoryNr > x.CategoryNr)
                    {
                        retVal = -1;
                    }
                    else
                    {
                        if (x.SubCategoryNr > y.SubCategoryNr)
                        {
                            retVal = 1;
                        }
                        else if (y.SubCategoryNr > x.SubCategoryNr)
                        {
                            retVal = -1;
                        }
                        else
                        {
                            retVal = 0;
                        }
                    }
                }
            }
            return retVal;
        }

        public int SortByCategoryAndSubCategory(cEBTAdjustmentFood x, cEBTAdjustmentFood y)
        {
            // Applies the same ordering to adjustment foods, using Category and then SubCategory,
            // with nulls first.
            int retVal = 0;
            if (x == null)
            {
                if (y == null)
                {
                    retVal = 0;
                }
                else
                {
                    retVal = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    retVal = 1;
                }
                else
                {
                    if (x.Category > y.Category)
                    {
                        retVal = 1;
                    }
                    else if (y.Category > x.Category)
                    {
                        retVal = -1;
                    }
                    else
                    {
                        if (x.SubCategory > y.SubCategory)
                        {
                            retVal = 1;
                        }
                        else if (y.SubCategory > x.SubCategory)
                        {
                            retVal = -1;
                        }
                        else
                        {
                            retVal = 0;
                        }
                    }
                }
            }
            return retVal;
        }

        public int SortByCategoryAndSubCategory(cEBTRemoteIssuedFood x, cEBTRemoteIssuedFood y)
        {
            // Applies the same ordering to remote issued foods, using Ctg and then SubCtg, with
            // nulls first.
            int retVal = 0;
            if (x == null)
            {
                if (y == null)
                {
                    retVal = 0;
                }
                else
                {
                    retVal = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    retVal = 1;
                }
                else
                {
                    if (x.Ctg > y.Ctg)
                    {
                        retVal = 1;
                    }
                    else if (y.Ctg > x.Ctg)
                    {
                        retVal = -1;
                    }
                    else
                    {
                        if (x.SubCtg > y.SubCtg)
                        {
                            retVal = 1;
                        }
                        else if (y.SubCtg > x.SubCtg)
                        {
                            retVal = -1;
                        }
                        else
                        {
                            retVal = 0;
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion
    }
}
