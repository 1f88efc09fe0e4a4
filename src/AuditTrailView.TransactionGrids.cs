using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView
    {

		#region " Procedure "
        /// <summary>
        /// This rebuilds the running balance in hashFoodList from one issuance's "RMAV" foods whose
        /// benefit month falls within startdt..enddt. Every such food is also appended to
        /// gIssuedFoodList for display.
        /// </summary>
        void BuildRemoteIssueContent(cEBTCard card, cEBTRemoteIssuance issuanceitem, DateTime startdt, DateTime enddt, ClientList<cMyIssuedFoodList> gIssuedFoodList, Hashtable hashFoodList)
        {
            var categorySubCategoryDesc = string.Empty;
            var units = 0.0M;
            var uom = string.Empty;
            var wic_Category_Nr = 0;
            var wic_Category_Description = string.Empty;
            var wic_SubCategory_Nr = 0;
            var wic_SubCategory_Description = string.Empty;
            var direct = string.Empty;
            var bDirty = false;
            var hashRemoteIssueFoodList = new System.Collections.Hashtable();
            var currentdt = new DateTime();
            var bRemote = false;

            foreach (cEBTRemoteIssuedFood foodItem in issuanceitem.cEBTRemoteIssuedFoodList)
            {
                // The benefit month is the first-use year and month with day _issueDay. This
                // throws when _issueDay is past that month's last day.
                currentdt = new DateTime(foodItem.FirstUseDtDate.Year, foodItem.FirstUseDtDate.Month, _issueDay);
                // Both bounds are inclusive and compared as full DateTime values, so any time part
                // in startdt or enddt counts.
                if (currentdt >= startdt && currentdt <= enddt && foodItem.RecordTypeCd == "RMAV" )
                {
                    if (!bDirty)
                    {
                        // The balance is cleared on the first match only, so an issuance with no
                        // matching foods leaves the balance as passed in.
                        hashFoodList.Clear();
                        bDirty = true;
                    }
                    units = System.Convert.ToDecimal(foodItem.Quantity);
                    if (foodItem.DirectShipIn)
                    {
                        // BuildBalanceGrid leaves "Yes" items out of the balance.
                        direct = "Yes";
                    }
                    else
                    {
                        direct = "No";
                    }

                    //' Get description for issued item
                    var upcName = string.Empty;
                    // uom and the category values are declared outside the loop and set only
                    // through this call, so a food without a container keeps the previous food's
                    // values.
                    if (foodItem.PCon_ID.HasValue)
                    {
                        if (foodItem.PCon_ID.Value != Guid.Empty)
                        {
                            this.GetCategorySubcategoryByPCON_ID(foodItem.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref wic_Category_Nr, ref wic_Category_Description, ref wic_SubCategory_Nr, ref wic_SubCategory_Description, upcName, Guid.Empty);
                        }
                        else
                        {
                            categorySubCategoryDesc = "No Foods With This Issuance";
                        }
                    }
                    else
                    {
                        categorySubCategoryDesc = "No Foods With This Issuance";
                    }

                    var item = new AuditTrailView.cMyIssuedFoodList(foodItem.PCon_ID, categorySubCategoryDesc, units, uom, startdt, enddt, wic_Category_Nr, wic_Category_Description, wic_SubCategory_Nr, wic_SubCategory_Description, direct, foodItem.FirstUseDtDate.ToShortDateString(), foodItem.LastUseDt.DateTime.ToShortDateString());
                    gIssuedFoodList.Add(item);

                    // Only "ISSU" foods go straight into the balance. Any type other than "ISSU",
                    // "REIS" or "RELO" is shown in the grid but never enters the balance.
                    if (issuanceitem.EBTIssueTypeCd.IsEqual("ISSU"))
                    {
                        // Fresh GUID keys mean Add never hits a duplicate key, so the same food
                        // can appear more than once.
                        hashFoodList.Add(System.Guid.NewGuid(), item);
                    }
                    //'if issued balance and the is a remote replacement, remove all previous foods from the balance
                    else if (issuanceitem.EBTIssueTypeCd.IsEqual("REIS") || issuanceitem.EBTIssueTypeCd.IsEqual("RELO"))
                    {
                        bRemote = true;
                        hashRemoteIssueFoodList.Add(System.Guid.NewGuid(), item);
                    }
                }
            }

            // A replacement supersedes everything, including "ISSU" foods added earlier in this
            // same call. The clear must come before the replacements are copied in, or they would
            // be lost too.
            if(bRemote)
            {
                hashFoodList.Clear();
            }

            foreach (var hashitem in hashRemoteIssueFoodList.Values)
            {
                hashFoodList.Add(System.Guid.NewGuid(), hashitem);
            }

            gIssuedFoodList.Sort(SortByCategoryAndSubCategory);
        }

        /// <summary>
        /// This lists formula for the period StartDt..EndDt that was returned at exactly tranDt,
        /// and makes sure each returned category has a balance entry. All three tests are exact
        /// equality, so StartDt and EndDt must be midnight values and tranDt must match ReturnDt to
        /// the tick.
        /// </summary>
        void BuildReturnedFormulaGrid(DateTime StartDt, DateTime EndDt, DateTime tranDt, TreeView treAudit, Hashtable hashIssuedFoodList)
        {
            var Participants = this._presenter.CurrentBenefitFamily.CurrentParticipants;
            var firstTime = false;
            var categoryDisplayName = string.Empty;
            var uom = string.Empty;
            var hRetFoodHash = new System.Collections.Hashtable();
            cFIFoodItem CurrentFoodItem = null;

            foreach (var participant in Participants)
            {
                if (participant.cReturnedFormulaList.Count > 0)
                {
                    foreach (var returnedFormula in participant.cReturnedFormulaList)
                    {
                        // 20100208 - BUg 5238 - Add condition to check for correct balance by start and end date
                        if (returnedFormula.FirstUseDtToUse.Date == StartDt)
                        {
                            if (returnedFormula.LastUseDtToUse.Date == EndDt)
                            {
                                if (returnedFormula.ReturnDt.DateTime == tranDt)
                                {
                                    // The header and its grid header row are added once per call,
                                    // under the last child of the last root node. treAudit must
                                    // already have a root node, or the Count - 1 index throws.
                                    if (!firstTime)
                                    {
                                        var userName = this._presenter.GetUserName(returnedFormula.InsertStfpID).ToString();

                                        string retFormulaDescription = "RETURNED FORMULA: " + returnedFormula.ReturnDt.DateTime.ToString() + " ( " + userName + " )";

                                        treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Add(CreateNode(retFormulaDescription));
                                        treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(true, false, "", "", ""));
                                        firstTime = true;
                                    }

                                    // "ContainerID" is the filter key FindFirstInTheList searches
                                    // on. The table is cleared each pass so only the current
                                    // container is searched.
                                    hRetFoodHash.Clear();
                                    hRetFoodHash.Add("ContainerID", returnedFormula.PCon_ID);

                                    // 20070820 - Bug 3374 - If the AllFoodItems has not been set, get them or we can not find the list to get the Category and SubCategory info
                                    if (this._foodItems.Count == 0)
                                    {
                                        this._foodItems = this._presenter.AllFoodItems;
                                    }

                                    // 20070629 - Bug 3207 - Add Code to Determine the Category (WIC-CompanionFoodCategoryCd) and Sub Category (DefaultSubcategoryNr) based on the Container_ID
                                    this._foodItems.FindFirstInTheList(hRetFoodHash, ref CurrentFoodItem);
                                    // When no food item is set, categoryDisplayName and uom keep
                                    // the previous formula's values.
                                    if ((CurrentFoodItem != null))
                                    {
                                        categoryDisplayName = CurrentFoodItem.CatSubCategoryDisplayName;
                                        uom = CurrentFoodItem.ContainerSizeCd;
                                    }

                                    // For example, 3.5 gives "3.50" and 12 gives "12.00".
                                    var strRetQuantity = System.Convert.ToDecimal(returnedFormula.Quantity).ToString("##0.00");
                                    treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(false, false, categoryDisplayName, (strRetQuantity), uom));
                                   
                                    if ((CurrentFoodItem != null))
                                    {
                                        var categorySubcategoryDesc = GetCategorySubcategoryDescByNumbers(System.Convert.ToByte(CurrentFoodItem.CategoryNr), System.Convert.ToInt16(CurrentFoodItem.SubcategoryNr));
                                        var lstIssuedFoodList = new ClientList<AuditTrailView.cMyIssuedFoodList>();

                                        // An entry with SubCategoryNr 0 matches every subcategory
                                        // of its category.
                                        var found = hashIssuedFoodList.Values.Cast<AuditTrailView.cMyIssuedFoodList>()
                                            .Where(Item => Item.CategoryNr == CurrentFoodItem.CategoryNr && (Item.SubCategoryNr == CurrentFoodItem.SubcategoryNr || Item.SubCategoryNr == 0) && Item.StartDt <= StartDt).FirstOrDefault();

                                        // This adds a zero-unit entry so the returned category
                                        // shows in later balances.
                                        if (found == null)
                                        {
                                            var item = new AuditTrailView.cMyIssuedFoodList();
                                            item.CategoryName = CurrentFoodItem.CategoryName;
                                            item.SubCategoryName = CurrentFoodItem.SubCategoryName;
                                            item.CategorySubCategoryDesc = categorySubcategoryDesc;
                                            item.PCon_ID = CurrentFoodItem.ContainerID;
                                            item.UOM = uom;
                                            item.CategoryNr = System.Convert.ToInt32(CurrentFoodItem.CategoryNr);
                                            item.SubCategoryNr = System.Convert.ToInt32(CurrentFoodItem.SubcategoryNr);
                                            item.StartDt = StartDt;
                                            item.Units = 0.0M;
                                            hashIssuedFoodList.Add(Guid.NewGuid(), item);
                                        }

                                        foreach (var hashItem in hashIssuedFoodList.Values)
                                        {
                                            lstIssuedFoodList.Add((AuditTrailView.cMyIssuedFoodList)hashItem);
                                        }

                                        lstIssuedFoodList.SortList("SubCategoryNr", System.ComponentModel.ListSortDirection.Descending);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This adds one line per "SETP" card transaction in startdt..enddt. Only dates are
        /// compared, and both ends are inclusive.
        /// </summary>
        void BuildSetUpTransactionText(cMyCardTransactionsInfo item, DateTime startdt, DateTime enddt, TreeView treAudit)
        {
            var hotCardReason = string.Empty;
            var userName = string.Empty;
            var newTransactionText = string.Empty;
            foreach (var cardTran in item.Card.cEBTCardTransactionList)
            {
                if (cardTran.TransactionDt.Value.Date >= startdt.Date & cardTran.TransactionDt.Value.Date <= enddt.Date && cardTran.EBTTransactionTypeCd == "SETP")
                {
                    userName = this._presenter.GetUserName(cardTran.InsertStfpID).ToString();
                    hotCardReason = GetTransactionTypeDescription(cardTran.EBTTransactionTypeCd, cardTran.HotCardReasonCd,cardTran.HotCardEffectiveDt);
                    // Transactions described as "OTHER" are not shown.
                    if (hotCardReason != "OTHER")
                    {
                        // This value is shown when no family clinic is on record as of the
                        // transaction time.
                        var clinicName= "xx-xxx";
                        var FamilyClinic = this._presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(cardTran.TransactionDt.Value.DateTime);
                        if (FamilyClinic != null)
                        {
                            clinicName= this._presenter.LocalAgencyClinic(FamilyClinic.Cln_ID);
                        }

                        // PadRight(7) pads shorter descriptions to seven characters so the dates
                        // line up; longer descriptions are not cut.
                        newTransactionText = hotCardReason.PadRight(7) + cardTran.TransactionDt.Value.DateTime.ToString().Trim() + " (" + FormatCardNumber(item.Card.CardNr) + ", " + userName + ", " + clinicName + ")";
                     
                        treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Add(newTransactionText);
                    }
                }
            }
        }

        /// <summary>
        /// This returns the trimmed type code of the last in-range transaction at exactly
        /// cardItemInfo.TransactionDt, whether or not a line was written for it. It returns an
        /// empty string when nothing matches.
        /// </summary>
        string BuildTransactionText(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit)
        {
            var hotCardReason = string.Empty;
            var userName = string.Empty;
            var newTransactionText = string.Empty;
            var Sqt = string.Empty;

            foreach (var cardTran in cardItemInfo.Card.cEBTCardTransactionList)
            {
                if (cardItemInfo.TransactionDt == cardTran.TransactionDt.Value.DateTime)
                {
                    if (cardTran.TransactionDt.Value.Date >= startdt.Date & cardTran.TransactionDt.Value.Date <= enddt.Date)
                    {
                        Sqt = cardTran.EBTTransactionTypeCd.Trim();

                        var clinicName = "xx-xxx";
                        var FamilyClinic = this._presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(cardTran.TransactionDt.Value.DateTime);
                        if (FamilyClinic != null)
                        {
                            clinicName = this._presenter.LocalAgencyClinic(FamilyClinic.Cln_ID);
                        }


                        hotCardReason = GetTransactionTypeDescription(cardTran.EBTTransactionTypeCd, cardTran.HotCardReasonCd,cardTran.HotCardEffectiveDt);
                        // "SETP" lines are written by BuildSetUpTransactionText.
                        if(cardTran.EBTTransactionTypeCd != "SETP")
                        {
                            if(hotCardReason != "OTHER")
                            {
                                userName = this._presenter.GetUserName(cardTran.InsertStfpID).ToString();

                                newTransactionText = hotCardReason.PadRight(7) + cardTran.TransactionDt.Value.DateTime.ToString().Trim() + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + userName + ", " + clinicName + ")";
                           
                                treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Add(newTransactionText);
                            }
                        }

                    }
                }
            }

            return Sqt;
        }
        void BuildPurchaseGrid(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit, Hashtable hashIssuedFoodList)
        {
            // This is not reset per purchase, so once set it stays true for later matching
            // purchases in this call.
            var bPrinted = false;
            var PCon_ID = Guid.Empty;
           
            var returnClaimAmount = string.Empty;
            var returnPaidAmount = string.Empty;
            var balancehashIssuedFoodList = new System.Collections.Hashtable();

            foreach (var arfd in cardItemInfo.Card.cARFD4List)
            {
                //20160627 - Bug 15340 - Not printing the correct food info. The TempList, tLog, is being displayed for all TransactionID's in the List
                if (cardItemInfo.TransactionDt == arfd.LocalTxnDtTime)
                {
                    // The ID check limits output to the one purchase this item stands for, even
                    // when other purchases share the timestamp.
                    if(cardItemInfo.TransactionID == arfd.ID)
                    {
                        var nodeIssuedFoodList = new ClientList<AuditTrailView.cMyIssuedFoodList>();
                        string nodeText = string.Empty;

                        if (arfd.LocalTxnDtTime.Date >= startdt.Date)
                        {
                            if (arfd.LocalTxnDtTime.Date <= enddt.Date) 
                            {
                                nodeText = arfd.DisplayVendorName;

                                // This is the benefit-month anchor: the purchase's year and month
                                // with day _issueDay, whether the purchase falls before or after
                                // that day. new DateTime throws ArgumentOutOfRangeException when
                                // _issueDay is past the month's last day, e.g. 31 in April.
                                var foodFDTU = new DateTime(arfd.LocalTxnDtTime.Year, arfd.LocalTxnDtTime.Month, _issueDay);
                                foreach (var arfe in arfd.cARFE2List)
                                {
                                    var uom = string.Empty;
                                    var units = 0.0M;
                                    var CategorySubcategoryDesc = string.Empty;
                                    var DPCategoryNr = 0;
                                    var CategoryName = string.Empty;
                                    var DPSubCategoryNr = 0;
                                    var SubCategoryName = string.Empty;
                                    var UPC = string.Empty;
                                    var UPCName = string.Empty;
                                    var uppPaid = System.Convert.ToDouble(arfe.PaidAmt);
                                    var uppClaimed = System.Convert.ToDouble(arfe.ClaimedAmt);
                                    var dblUnits = 0.0;
                                    var blnContainer = false;
                                    units = System.Convert.ToDecimal(arfe.PurchasedUnits);

                                    GetDetailProduct(arfe.DP_ID, ref PCon_ID, ref UPC, ref UPCName, foodFDTU, ref uom, ref dblUnits, ref blnContainer, arfe.DPI_ID);

                                    // ' 20101208 - BUg 5154. - Display the correct Category, Subcategory and SizeCode, use the Ret Code from the above procedure
                                    if (!(PCon_ID.Equals(Guid.Empty)))
                                    {
                                        GetCategorySubcategoryByARFE2(PCon_ID, ref uom, ref CategorySubcategoryDesc, arfe.CategoryNr, ref CategoryName, arfe.SubCategoryNr, ref SubCategoryName, UPCName, arfe.DP_ID.Value);
                                    }
                                        // This runs for every line, container or not, so the
                                        // description always comes from the ARFE2 category numbers
                                        // and replaces what the call above set. Convert.ToByte
                                        // throws OverflowException for a CategoryNr above 255.
                                        CategorySubcategoryDesc = GetCategorySubcategoryDescByNumbers(System.Convert.ToByte( arfe.CategoryNr), System.Convert.ToInt16(arfe.SubCategoryNr ));
                                        DPCategoryNr = arfe.CategoryNr;
                                        DPSubCategoryNr = arfe.SubCategoryNr;
                                        bPrinted = true;

                                        var foodItem = new AuditTrailView.cMyIssuedFoodList(PCon_ID, CategorySubcategoryDesc, units, uom, startdt, enddt, DPCategoryNr, CategoryName , DPSubCategoryNr, SubCategoryName , UPC, UPCName, uppClaimed, uppPaid);
                                        // This is a separate instance from foodItem, so negating
                                        // its Units for the balance leaves the purchase row
                                        // showing the positive quantity.
                                        var foodBalanceItem = new AuditTrailView.cMyIssuedFoodList(PCon_ID, CategorySubcategoryDesc, units, uom, startdt, enddt, DPCategoryNr, CategoryName, DPSubCategoryNr, SubCategoryName , UPC, UPCName, uppClaimed, uppPaid);

                                        nodeIssuedFoodList.Add(foodItem);
                                        var tempList = new ClientList<AuditTrailView.cMyIssuedFoodList>();

                                        var existingItem = hashIssuedFoodList.Values.Cast<AuditTrailView.cMyIssuedFoodList>()
                                            .Where(Item => Item.CategoryNr == DPCategoryNr && (Item.SubCategoryNr == DPSubCategoryNr || Item.SubCategoryNr == 0) && Item.StartDt <= foodFDTU).FirstOrDefault();

                                        // This guarantees a target for the deduction below. A
                                        // zero-unit entry dated foodFDTU always passes the same
                                        // category test, so a category that was never issued shows
                                        // a negative balance instead of losing the purchase.
                                        if (existingItem == null)
                                        {
                                            var item = new AuditTrailView.cMyIssuedFoodList();
                                            item.CategoryName = CategoryName;
                                            item.SubCategoryName = SubCategoryName;
                                            item.CategorySubCategoryDesc = CategorySubcategoryDesc;
                                            item.PCon_ID = PCon_ID;
                                            item.UOM = uom;
                                            item.CategoryNr = DPCategoryNr;
                                            item.SubCategoryNr = DPSubCategoryNr;
                                            item.StartDt = foodFDTU;
                                            item.Units = 0.0M;
                                            hashIssuedFoodList.Add(Guid.NewGuid(), item);
                                        }

                                        foreach (var hashItem in hashIssuedFoodList .Values)
                                        {
                                            tempList.Add((AuditTrailView.cMyIssuedFoodList)(hashItem));
                                        }

                                        // Sorting SubCategoryNr descending puts entries for a
                                        // specific subcategory ahead of category-wide entries with
                                        // SubCategoryNr 0, given non-negative numbers, so a
                                        // purchase is charged to its own subcategory first.
                                        tempList.SortList("SubCategoryNr", System.ComponentModel.ListSortDirection.Descending);

                                        // Only the first entry that passes either test is changed,
                                        // then the loop breaks. In the container branch, a
                                        // category match sorted ahead of the exact container entry
                                        // therefore produces a negative line instead of a
                                        // deduction.
                                        foreach (var issuedItem in tempList)
                                        {
                                            bPrinted = true;
                                            if (blnContainer)
                                            {
                                                if (PCon_ID == issuedItem.PCon_ID && issuedItem.StartDt <= foodFDTU)
                                                {
                                                    // tempList holds the same objects as
                                                    // hashIssuedFoodList, so this changes the running
                                                    // balance directly. For example, 4.00 issued and
                                                    // 1.50 purchased leaves 2.50.
                                                    issuedItem.Units = issuedItem.Units - arfe.PurchasedUnits;
                                                    break;
                                                }
                                                if (issuedItem.CategoryNr == DPCategoryNr && (issuedItem.SubCategoryNr == DPSubCategoryNr || issuedItem.SubCategoryNr == 0) && issuedItem.StartDt <= foodFDTU)
                                                {
                                                    // A container purchase with no entry for its own
                                                    // container is recorded as a separate negative line.
                                                    // For example, 2.00 units purchased becomes -2.00,
                                                    // which sits beside the issued amount in the balance
                                                    // instead of reducing it.
                                                    foodBalanceItem.Units *= (decimal)(-1.0);
                                                    balancehashIssuedFoodList.Add(Guid.NewGuid(), foodBalanceItem);
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                if (issuedItem.CategoryNr == DPCategoryNr && (issuedItem.SubCategoryNr == DPSubCategoryNr || issuedItem.SubCategoryNr == 0) && issuedItem.StartDt <= foodFDTU)
                                                {
                                                    issuedItem.Units = issuedItem.Units - arfe.PurchasedUnits;
                                                    break;
                                                }
                                            }
                                        }
                                }//End For
                                
                            }//End IF
                        }
                        nodeIssuedFoodList.Sort(this.SortByCategoryAndSubCategory);

                        if (bPrinted)
                        {
                            string relNr = string.Empty;
                            if ((arfd.TraceNr != null))
                            {
                                // The format "########0" always prints at least one digit and no
                                // separators, so 0 gives "0".
                                relNr = arfd.TraceNr.Value.ToString("########0");
                            }

                            // {0:c} formats with the current culture's currency settings.
                            nodeText = "PURCHASE: " + arfd.LocalTxnDtTime.DateTime.ToString() + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + relNr + ", " + nodeText + ", " + string.Format("{0:c}", arfd.PaidAmt) + ")";

                            treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Add(this.CreateNode(nodeText));
                            treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetPurchaseGrid(true, "", "", "", "", "", "", ""));
                        }

                        foreach (AuditTrailView.cMyIssuedFoodList aItem in nodeIssuedFoodList)
                        {
                            returnClaimAmount = string.Format("{0:c}", aItem.ClaimedAmt);
                            returnPaidAmount = string.Format("{0:c}", aItem.PaidAmt);
                            var Quantity = aItem.Units.ToString("##0.00");
                            treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetPurchaseGrid(false, aItem.CategorySubCategoryDesc, Quantity, aItem.UOM, aItem.UPC, aItem.UPCName, returnClaimAmount, returnPaidAmount));
                        }

                        // Negative lines are merged only after every line of this purchase is
                        // done, so later lines of the same purchase never match them. The Clear
                        // below keeps the next purchase from adding them a second time.
                        foreach (AuditTrailView.cMyIssuedFoodList aItem in balancehashIssuedFoodList.Values)
                        {
                            hashIssuedFoodList.Add(Guid.NewGuid(), aItem);

                        }
                        balancehashIssuedFoodList.Clear();

                        if (bPrinted)
                        {
                            this._bBalancePrinted4PurchaseOrAdjustment = true;
                            this.BuildBalanceGrid(hashIssuedFoodList, treAudit, true);
                        }//End if 
                    }//end if
                }
            }
        }

        /// <summary>
        /// This writes a "BALANCE: (Calculated)" node under the last root node, listing non-direct
        /// items sorted by category. When IncludeZero is false, rows with zero or negative units
        /// are hidden.
        /// </summary>
        void BuildBalanceGrid(Hashtable BalanceFoodList, TreeView treAudit, bool IncludeZero)
        {
            var CHILDITEM = string.Empty;
            var UOM = string.Empty;
            var tmpQuantity = string.Empty;
            //'(DP) issuance Not tied to a participant, so don't deduct it from the balance
            var bGotBalance = false;
            var listBalance = new ClientList<AuditTrailView.cMyIssuedFoodList>();
            foreach (AuditTrailView.cMyIssuedFoodList item in BalanceFoodList.Values)
            {
                if (item.Direct == "No" | item.Direct == "")
                {
                    tmpQuantity = item.Units.ToString("##0.00");
                    UOM = item.UOM;
                    CHILDITEM = item.CategorySubCategoryDesc; 
                    if (!bGotBalance)
                    {
                        // The header is added only once a non-direct item exists, so an empty or
                        // all-direct list writes nothing.
                        treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Add("BALANCE: (Calculated) ");
                        treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(true, false, CHILDITEM, tmpQuantity, UOM));
                        bGotBalance = true;
                    }
                    // PCon_ID.Value throws when PCon_ID is null, so every non-direct entry needs a
                    // container ID.
                    var balanceItem = new AuditTrailView.cMyIssuedFoodList(item.PCon_ID.Value, item.CategorySubCategoryDesc, item.Units, item.UOM, item.StartDt, item.EndDt, item.CategoryNr, item.CategoryName, item.SubCategoryNr, item.SubCategoryName, item.UPC, item.UPCName, item.ClaimedAmt, item.PaidAmt);
                    listBalance.Add(balanceItem);
                }
            }

            listBalance.Sort(SortByCategoryAndSubCategory);
            var bZeroBalance = false;

            foreach (AuditTrailView.cMyIssuedFoodList item in listBalance)
            {
                // '20060801 - Display all foods but with zero value
                if (item.Units > 0 | IncludeZero)
                {
                    // Despite its name, true means at least one row was written.
                    bZeroBalance = true;
                    tmpQuantity = item.Units.ToString("##0.00");
                    treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(false, false, item.CategorySubCategoryDesc, tmpQuantity, item.UOM));
                }
            }

            // When every row was hidden, one zero row stands in for all of them.
            if (!bZeroBalance & listBalance.Count > 0)
            {
                tmpQuantity = "0.00";
                treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes[treAudit.Nodes[treAudit.Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetGridBalance(false, false, "A Zero Balance for all Foods", tmpQuantity, ""));
            }
        }

#endregion " Procedure "

    }
}
