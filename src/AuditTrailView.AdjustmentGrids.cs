/*
 * Builds the adjustment sections of the audit trail tree for one card transaction and feeds
 * adjustment quantities into the running food balances. BuildAdjustmentGrid handles EBT adjustment
 * transactions stamped at the transaction's exact time. BuildRemoteAdjustmentGrid handles remote
 * issuances in the NOTS, AVAL or CANC status. Each adds a heading node under the last top-level
 * node of the tree, then a grid header and one row per food in the date window, sorted by category
 * and subcategory. It then adds each quantity to the matching entries of the shared hIssueFoodList
 * table before calling a follow-up list builder. Node order matters: later rows are always
 * attached to the last child of the last top-level node, so a heading must be added before its
 * rows.
 */
namespace TALMEBEX.FoodBenefitsEBT
{
    using System;
    using System.Collections;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using Infrastructure.Control;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using TALMEBEX.ClinicServicesDataModule.Interface;
    using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
    using TALMEBEX.CodeController.Interface;
    using TALMEBEX.FoodRuleController.Interface;
    using TALMEBEX.Infrastructure.Interface;
    using TALMEBEX.Infrastructure.Interface.BusinessEntities;
    using TALMEBEX.Infrastructure.Interface.WICExtensions;
    using TALMEBEX.Infrastructure.Layout;
    using TALMEBEX.LAClinicCountiesController.Interface;
    using TALMEBEX.SecurityController.Interface;
    using TALMEBEX.SignatureCaptureController.Interface;
    using TALMEBEX.SystemParameterController.Interface;
    using TALMEBEX.UserController.Interface;

    public partial class AuditTrailView
    {
        /// <summary>
        /// Appends one heading per matching adjustment, with its sorted food rows, to the current
        /// section of the tree. It adjusts hIssueFoodList unit totals in place, so callers that
        /// build balance grids afterwards see the adjusted amounts; for CRDB adjustments it also
        /// prints the balance grid itself.
        /// </summary>
        private void BuildAdjustmentGrid(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit, ref Hashtable hIssueFoodList)
        {
            // Declared outside the loop and never reset, so once any food row has been added,
            // every later adjustment in the loop also runs the follow-up step at the end of the
            // loop body.
            var bFound = false;
            string strHeading = string.Empty;
            bool isAdjustmentFound = false;
            // Also kept across iterations: after one CRDB adjustment adds its card-contents link,
            // later grid headers in this call are built with this flag set.
            bool bnodeAdded = false;

            // Only adjustments whose TransactionDt equals the card transaction's time to the tick
            // are taken, and each one must have a TransactionDt value.
            foreach (var adjustmentItem in cardItemInfo.Card.cEBTAdjustmentTransactionList.Where(at => cardItemInfo.TransactionDt == at.TransactionDt.Value.DateTime))
                   {
                       // Fallback text shown in headings when no family clinic is on record as of
                       // the adjustment time.
                       var agencyName = "xx-xxx";
                       
                       var family = _presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(adjustmentItem.TransactionDt.Value.DateTime);
                       
                       if (family != null)
                       {
                           agencyName = _presenter.LocalAgencyClinic(family.Cln_ID);
                       }

                       // When true, the adjustment's quantities are still listed but are not added
                       // to hIssueFoodList, so balances stay unchanged by it.
                       var containsPurchase = false;

                       // Only adjustments other than CRDB and B2I can set containsPurchase, and
                       // only when they carry card-content XML.
                       if (!string.Equals(adjustmentItem.TransTypeCd, "CRDB", StringComparison.Ordinal) && !string.Equals(adjustmentItem.TransTypeCd, "B2I", StringComparison.Ordinal))
                       {
                           var cardContents = new XmlDocument();
                           if (!string.IsNullOrWhiteSpace(adjustmentItem.ReadCardContentsXML))
                           {
                               cardContents.LoadXml(adjustmentItem.ReadCardContentsXML);


                               // The flag is set only when the card read returned an empty root
                               // element and no saved issuance meets every one of these
                               // conditions: it is on an active or hot card of the selected income
                               // family, it was issued before this adjustment, and it has a food
                               // whose saved first and last use dates equal the window bounds.
                               if (!cardContents.DocumentElement.HasChildNodes)
                               {                                    
                                    if (_presenter.SelectedIncomeFamily.cEBTCardList.Cast<cEBTCard>()
                                        .Where(card => card.IsAnActiveCard || card.IsAHotCard)
                                        .SelectMany(card => card.cEBTIssuanceList.Cast<cEBTIssuance>(), 
                                            (card, issue) => new { card, issue })
                                        .Where(e => (!((cWICBusinessObject)e.issue).isNew) && e.issue.IssueDt < adjustmentItem.TransactionDt)
                                        .SelectMany(e => e.issue.cEBTIssuedFoodList.Cast<cEBTIssuedFood>(), 
                                            (e, food) => new { e, food })
                                        .Where(e => (e.food.FirstUseDtAsSaved.Date == startdt.Date) && (e.food.LastUseDtAsSaved.Date == enddt.Date))
                                        .Select(e => e.e.issue)
                                       .Count() == 0)
                                   {
                                        containsPurchase = true;
                                   }

                               }

                           }
                            
                       }

                       // Reset per adjustment so each heading gets its own grid header row.
                       isAdjustmentFound = false;
                       // The window check is inclusive on both ends and compares dates only, so an
                       // adjustment at any time on the end date still qualifies.
                       if (adjustmentItem.TransactionDt.Value.Date >= startdt.Date)
                       {
                           if (adjustmentItem.TransactionDt.Value.Date <= enddt.Date)
                           {

                               string staffName = string.Empty;
                               string headingPrefix = string.Empty;
                               staffName = _presenter.GetUserName(adjustmentItem.InsertStfpID);

                               ClientList<cEBTAdjustmentFood> searchedAdjustmentList;

                               // Heading text depends on type. CRDB shows time, card and staff.
                               // B2I adds the reason code and agency. In Smart Card mode any other
                               // type is a card correction. Otherwise it is a balance correction
                               // that names the host user and workstation when an initiating user
                               // ID is present.
                               if (WICExtensions.IsEqual(adjustmentItem.TransTypeCd, "CRDB"))
                               {
                                   strHeading = "CREDIT / DEBIT: (Calculated) " + adjustmentItem.TransactionDt.Value.DateTime + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + staffName + ")";
                               }
                               else if (WICExtensions.IsEqual(adjustmentItem.TransTypeCd, "B2I"))
                               {
                                   headingPrefix = "EU BALANCE-TO-ISSUE: ";
                                   strHeading = headingPrefix + adjustmentItem.TransactionDt.Value.DateTime + " (" + adjustmentItem.ManAdjReasonCd.Trim() + ", " + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + staffName + ", " + agencyName + ")";
                               }
                               else if (_presenter.EBTDeliveryMode == "Smart Card")//for smart cards
                               {
                                   headingPrefix = "CARD CORRECTION: ";
                                   strHeading = headingPrefix + adjustmentItem.TransactionDt.Value.DateTime + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + staffName + ", " + agencyName + ")";
                               }
                               else
                               {
                                   headingPrefix = "BALANCE CORRECTION: " + adjustmentItem.TransactionDt.Value.DateTime + " (" + adjustmentItem.ManAdjReasonCd.Trim() + ", ";

                                   // A non-empty InitiatingUserID also requires WorkstationID to
                                   // be non-null, since it is trimmed into the heading.
                                   if (!string.IsNullOrEmpty(adjustmentItem.InitiatingUserID))
                                   {
                                       strHeading = headingPrefix + adjustmentItem.InitiatingUserID.Trim() + ", " + adjustmentItem.WorkstationID.Trim() + ", EBT Host)";
                                   }
                                   else
                                   {
                                       strHeading = headingPrefix + staffName + ", " + agencyName+ ")";
                                   }


                               }

                               // The heading must be added first: every later Add in this loop
                               // indexes the last child of the last top-level node, which is this
                               // heading.
                               treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(strHeading));

                               // A CRDB adjustment with card XML gets a clickable child node
                               // tagged with its ID; CreateNode styles it as a link because the
                               // text contains "Click here".
                               if (WICExtensions.IsEqual(adjustmentItem.TransTypeCd, "CRDB") && !string.IsNullOrEmpty(adjustmentItem.ReadCardContentsXML))
                               {
                                    string subLevelHeading = "Click here to see what was read from the card";
                                    TreeNode subLevelNode = CreateNode(subLevelHeading);
                                    subLevelNode.Tag = adjustmentItem.ID;
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(subLevelNode);

                                    // The XML is cached by adjustment ID for later display; if an
                                    // ID is already present, the first cached copy is kept.
                                    if (!_cardContentXML.ContainsKey(adjustmentItem.ID))
                                    {
                                        _cardContentXML.Add(adjustmentItem.ID, adjustmentItem.ReadCardContentsXML);
                                    }

                                    bnodeAdded = true;

                               }


                               // startdt and enddt are compared here without .Date, so they must
                               // carry no time of day for any food to match.
                               searchedAdjustmentList = new ClientList<cEBTAdjustmentFood>(adjustmentItem.cEBTAdjustmentFoodList.FindAll
                                    (food => food.FirstUseDtAsSaved.Value.Date == startdt && food.LastUseDtAsSaved.Value.Date == enddt));

                               // The first pass only stores category and subcategory IDs on each
                               // food so the sort below has keys; it adds no rows.
                               foreach (cEBTAdjustmentFood searchedAdjustmentItem in searchedAdjustmentList)
                               {
                                   #region Get Category & Sub-Category
                                   
                                    string uom = string.Empty;
                                    string categorySubCategoryDesc = string.Empty;
                                    int categoryId = 0;
                                    string categoryName = string.Empty;
                                    int subCategoryId = 0;
                                    string subCategoryName = string.Empty;
                                    string upcName = string.Empty;

                                    GetCategorySubcategoryByPCON_ID(searchedAdjustmentItem.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryId, ref categoryName, ref subCategoryId, ref subCategoryName, upcName, Guid.Empty);
                                    searchedAdjustmentItem.SubCategory = subCategoryId;
                                    searchedAdjustmentItem.Category = categoryId;
                                   #endregion  
                               }
                             
                               #region Build Sorted Adjustment Grid
                               // Sorting uses the IDs just stored, so the grid rows come out
                               // grouped by category, then subcategory.
                               searchedAdjustmentList.Sort(SortByCategoryAndSubCategory);
                               foreach (cEBTAdjustmentFood searchedAdjustmentItem in searchedAdjustmentList)
                               {
                                   string uom = string.Empty;
                                   string categorySubCategoryDesc = string.Empty;
                                   string qty = string.Empty;
                                   int categoryId = 0;
                                   string categoryName = string.Empty;
                                   int subCategoryId = 0;
                                   string subCategoryName = string.Empty;
                                   string upcName = string.Empty;

                                   // The header is added once per adjustment, before its first
                                   // row, and only if at least one food matched.
                                   if (!isAdjustmentFound)//to avoid duplicate headings in a node
                                   {
                                       //grid header for adjusment transactions
                                       this.treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(true, bnodeAdded, "", "", ""));
                                       isAdjustmentFound = true;
                                   }
                                   if (searchedAdjustmentItem.Quantity.HasValue)
                                   {
                                       // For example, 2 becomes "2.00", 1234.5 becomes "1234.50"
                                       // and -1.5 becomes "-1.50"; a missing quantity leaves the
                                       // column empty.
                                       qty = searchedAdjustmentItem.Quantity.Value.ToString("##0.00");
                                   }

                                   // Repeated lookup to get the description and unit of measure
                                   // for this row, since the first pass kept only the IDs.
                                   GetCategorySubcategoryByPCON_ID(searchedAdjustmentItem.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryId, ref categoryName, ref subCategoryId, ref subCategoryName, upcName, Guid.Empty);

                                   bFound = true;
                                   this.treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(false, true, categorySubCategoryDesc, qty, uom));

                                   // Every balance entry with the same PCon_ID is adjusted; for
                                   // example, Units 3 with a quantity of -1 becomes 2. Entries are
                                   // skipped when containsPurchase is set or the quantity is
                                   // missing.
                                   foreach (cMyIssuedFoodList Item in hIssueFoodList.Values)
                                   {
                                       bFound = true;
                                       if (Item.PCon_ID == searchedAdjustmentItem.PCon_ID && !containsPurchase)
                                       {
                                           if (searchedAdjustmentItem.Quantity.HasValue)
                                           {
                                               Item.Units = Item.Units + searchedAdjustmentItem.Quantity.Value;
                                           }
                                       }
                                   }
                               }
                               #endregion
                           }
                       }

                       // Runs after the rows are listed and totals are updated, so the follow-up
                       // list and the CRDB balance grid use the adjusted units.
                       if (bFound)
                       {
                           //add credit/debit transaction with the corresponding new issuance foods
                           BuildAdjustmentList_ForNewIssuedItems(cardItemInfo.Card, startdt, enddt, hIssueFoodList, adjustmentItem);

                           if (WICExtensions.IsEqual(adjustmentItem.TransTypeCd, "CRDB"))
                           {
                               // Marks that a balance grid was printed for a purchase or
                               // adjustment, then prints it from the adjusted totals.
                               _bBalancePrinted4PurchaseOrAdjustment = true;
                               BuildBalanceGrid(hIssueFoodList, treAudit, false);
                           }
                       }
                   }

        }

        /// <summary>
        /// Remote-issuance version of the adjustment grid: for each NOTS, AVAL or CANC remote
        /// issuance on the card, it adds a credit/debit heading, then sorted ADJU food rows whose
        /// issue month falls in the window, and adds their quantities to hIssueFoodList.
        /// </summary>
        private void BuildRemoteAdjustmentGrid(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit, ref Hashtable hIssueFoodList)
        {
            // Not reset per issuance, so after one issuance yields a row, every later qualifying
            // issuance also calls the follow-up builder.
            bool bFound = false;
            string strHeading = string.Empty;
            bool bOutputHeader = false;


            foreach (cEBTRemoteIssuance remoteIssuance in cardItemInfo.Card.cEBTRemoteIssuanceList)
            {
                // Issuances with any other status are skipped and add nothing to the tree or the
                // totals.
                if (string.Equals(remoteIssuance.StatusCd, "NOTS") || string.Equals(remoteIssuance.StatusCd, "AVAL") || string.Equals(remoteIssuance.StatusCd, "CANC"))
                {
                    DateTime transDt = new DateTime();

                    // The time used depends on status: NOTS uses the issue time, AVAL uses the
                    // sent-available time and CANC uses the cancel time. AVAL and CANC fall back
                    // to the issue time when their own time is missing.
                    if (string.Equals(remoteIssuance.StatusCd, "NOTS"))
                    {
                        transDt = remoteIssuance.IssueDt.DateTime;
                    }
                    else if (string.Equals(remoteIssuance.StatusCd, "AVAL"))
                    {
                        if (remoteIssuance.SentAvailableDt.HasValue)
                        {
                            transDt = remoteIssuance.SentAvailableDt.Value.DateTime;
                        }
                        else
                        {
                            transDt = remoteIssuance.IssueDt.DateTime;
                        }
                    }
                    else if (string.Equals(remoteIssuance.StatusCd, "CANC"))
                    {
                        if (remoteIssuance.CancelDt.HasValue)
                        {
                            transDt = remoteIssuance.CancelDt.Value.DateTime;
                        }
                        else
                        {
                            transDt = remoteIssuance.IssueDt.DateTime;
                        }
                    }
                    else
                    {
                        transDt = remoteIssuance.IssueDt.DateTime;
                    }

                    //Subtract a minute from the balance calc date to compensate for messaging time 
                    //difference between origination time & the time remote issuance gets saved in WIC database
                    transDt = transDt.AddMinutes(-1);

                    // The clinic is looked up as of the adjusted time, one minute earlier than the
                    // recorded one.
                    var family = _presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(transDt);
                    var agencyName = string.Empty;
                    if (family != null)
                    {
                        agencyName = _presenter.LocalAgencyClinic(family.Cln_ID);
                    }



                    // Reset per issuance so each heading gets its own grid header.
                    bOutputHeader = false;
                    var staffName = string.Empty;

                    staffName = _presenter.GetUserName(remoteIssuance.InsertStfpID);

                    // A heading is added for every qualifying issuance, even when none of its
                    // foods end up in the window. The time shown is the adjusted one, so 10:05
                    // appears as 10:04.
                    strHeading = "CREDIT / DEBIT: (Calculated) " + transDt + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + staffName + ")";
                    this.treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(strHeading));

                    // The first pass stores category IDs on ADJU foods in the window so the sort
                    // has keys.
                    foreach (cEBTRemoteIssuedFood remoteIssuedFood in remoteIssuance.cEBTRemoteIssuedFoodList)
                    {
                        DateTime issuedDate = remoteIssuedFood.FirstUseDtDate;
                        // The day is replaced by _issueDay, so a first-use date on the 17th with
                        // _issueDay 5 becomes the 5th of the same month; _issueDay must exist in
                        // that month or the DateTime constructor throws.
                        issuedDate = new DateTime(issuedDate.Year, issuedDate.Month, _issueDay);

                        if (issuedDate.Date >= startdt.Date && issuedDate.Date <= enddt.Date)
                        {
                            // Only adjustment records are listed; other record types in the same
                            // issuance are ignored here.
                            if (remoteIssuedFood.RecordTypeCd == "ADJU")
                            {
                                #region Get Category & Sub-Category

                                string categorySubCategoryDesc = string.Empty;
                                string uom = string.Empty;
                                int categoryId = 0;
                                string categoryName = string.Empty;
                                int subCategoryId = 0;
                                string subCategoryName = string.Empty;
                                string upcName = string.Empty;

                                GetCategorySubcategoryByPCON_ID(remoteIssuedFood.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryId, ref categoryName, ref subCategoryId, ref subCategoryName, upcName, Guid.Empty);
                                // The category ID must fit in a byte (0–255) and the subcategory
                                // ID in a 16-bit integer, or Convert throws an OverflowException.
                                remoteIssuedFood.SubCtg = Convert.ToInt16(subCategoryId);
                                remoteIssuedFood.Ctg = Convert.ToByte(categoryId);
                                #endregion
                            }
                        }
                    }

                    #region Build Sorted Adjustment Grid
                    ClientList<cEBTRemoteIssuedFood> foods = remoteIssuance.cEBTRemoteIssuedFoodList;
                    // Sorts the issuance's food list itself, using the IDs stored in the first
                    // pass.
                    foods.Sort(SortByCategoryAndSubCategory);
                    foreach (cEBTRemoteIssuedFood remoteIssuedFood in foods)
                    {
                        DateTime issuedDate = remoteIssuedFood.FirstUseDtDate;
                        issuedDate = new DateTime(issuedDate.Year, issuedDate.Month, _issueDay);

                        // The same month-plus-_issueDay window test as in the first pass, so the
                        // rows match the foods whose keys were set.
                        if (issuedDate.Date >= startdt.Date && issuedDate.Date <= enddt.Date)
                        {
                            if (remoteIssuedFood.RecordTypeCd == "ADJU")
                            {
                                string uom = string.Empty;
                                string categorySubCategoryDesc = string.Empty;
                                string qty = string.Empty;
                                int categoryId = 0;
                                string categoryName = string.Empty;
                                int subCategoryId = 0;
                                string subCategoryName = string.Empty;
                                string upcName = string.Empty;

                                // The header goes in once per issuance, just before its first ADJU
                                // row.
                                if (!bOutputHeader)
                                {
                                    //grid header for adjusment transactions
                                    this.treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(true, false, "", "", ""));
                                    bOutputHeader = true;
                                }

                                // Quantity is not nullable here, so every listed row shows a value
                                // formatted the same way as in BuildAdjustmentGrid.
                                qty = remoteIssuedFood.Quantity.ToString("##0.00");

                                GetCategorySubcategoryByPCON_ID(remoteIssuedFood.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryId, ref categoryName, ref subCategoryId, ref subCategoryName, upcName, Guid.Empty);

                                bFound = true;

                                this.treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(false, false, categorySubCategoryDesc, qty, uom));

                                // Unlike the local adjustment grid, there is no purchase check:
                                // every balance entry with the same PCon_ID always receives the
                                // quantity.
                                foreach (cMyIssuedFoodList Item in hIssueFoodList.Values)
                                {
                                    bFound = true;
                                    if (Item.PCon_ID == remoteIssuedFood.PCon_ID)
                                    {
                                        Item.Units = Item.Units + remoteIssuedFood.Quantity;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    if (bFound)
                    {
                        //add credit/debit transaction with the corresponding new issuance foods
                        BuildAdjustmentList_ForNewRemoteIssuedItems(cardItemInfo.Card, startdt, enddt, hIssueFoodList, remoteIssuance);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a card transaction code to a heading prefix. HOTC and REPL include the hot-card
        /// reason looked up for the given effective date, and HOTC reads "HOT CARD" in Smart Card
        /// mode and "DEACTIVATE CARD" otherwise. Any other code, including null, yields "OTHER"
        /// with no trailing colon.
        /// </summary>
        private string GetTransactionTypeDescription(string code, string hotCardReasonCode, DateTimeOffset? hotCardEffectiveDate)
        {
            string retVal;

            switch (code)
            {
                case "UNLK":
                    retVal = "UNLOCK: ";
                    break;
                case "CPIN":
                    retVal = "CHANGE PIN: ";
                    break;
                case "FPIN":
                    retVal = "RESET PIN: ";
                    break;
                case "SETP":
                    retVal = "SETUP: ";
                    break;
                case "HOTC":
                    {
                        var hotCardReason = _presenter.GetHotCardReasonDescription(hotCardReasonCode, hotCardEffectiveDate);
                        var hotCard = string.Empty;

                        if (_presenter.EBTDeliveryMode == "Smart Card")
                        {
                            hotCard = "HOT CARD ";
                        }
                        else
                        {
                            hotCard = "DEACTIVATE CARD ";
                        }
                        retVal = hotCard + hotCardReason + ": ";
                        break;
                    }
                case "REIN":
                    retVal = "REINSTATE: ";
                    break;
                case "REPL":
                    {
                        var hotCardreason = _presenter.GetHotCardReasonDescription(hotCardReasonCode, hotCardEffectiveDate);
                        // The reason follows the colon directly, with no space, and a single space
                        // is appended after it.
                        retVal = "REPLACEMENT CARD SETUP:" + hotCardreason + " ";
                        break;
                    }
                default:
                    retVal = "OTHER";
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Splits the first 16 characters into two groups of eight, so "1234567890123456" becomes
        /// "12345678-90123456". Characters past the sixteenth are dropped, and input shorter than
        /// 16 characters throws an ArgumentOutOfRangeException.
        /// </summary>
        private string FormatCardNumber(string CardNumber)
        {
            return CardNumber.Substring(0, 8) + "-" + CardNumber.Substring(8, 8);
        }
        /// <summary>
        /// Creates a tree node with the given text, using the tree's font for styling.
        /// </summary>
        private TreeNode CreateNode(string Value)
        {

            TreeNode childNode = new TreeNode();
            childNode.Text = Value;

            // Any text containing "Click here" is shown bold in link blue to mark it as clickable;
            // all other nodes use the tree's font in regular style.
            if (Value.Contains("Click here"))
            {
                childNode.ForeColor = ColorTranslator.FromHtml("#0645AD");
                childNode.NodeFont = new Font((treAudit).Font, FontStyle.Bold);
            }
            else
            {
                childNode.NodeFont = new Font((treAudit).Font, FontStyle.Regular);
            }
            return childNode;
        }
        
       
    }
}
