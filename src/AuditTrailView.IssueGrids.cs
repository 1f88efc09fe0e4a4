/*
 * Builds the issuance part of an audit tree. For one card transaction, each EBT issuance or remote
 * issuance whose time matches the transaction time becomes a header node under the tree's last
 * top-level node. Below the header go a column-header row and one grid row per issued food whose
 * benefit month falls in the requested range. BuildIssueGrid and BuildRemoteIssueGrid pick the
 * issuances and write the headers. BuildIssueContent and BuildRemoteIssueContent turn an
 * issuance's foods into sorted rows and receive the shared hashFoodList passed in by the caller.
 * Card-read XML for re-issues is kept in _cardContentXML under the issuance ID that is also set as
 * the link node's Tag.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView
    {
        /// <summary>
        /// Adds audit nodes for each local issuance on the card recorded at exactly
        /// cardItemInfo.TransactionDt, with at most one header block per issuance. didNewIssue is
        /// only ever set to true here, for an ISSU code, and is never cleared, so a caller can
        /// share it across several calls. The tree must already have a top-level node, because
        /// every add goes under Nodes[Count - 1] and an empty tree makes that index -1.
        /// </summary>
        private void BuildIssueGrid(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit, ref Hashtable hashFoodList, ref bool didNewIssue)
        {
            var current = new TreeNode();
            string sTransType = string.Empty;
            string sFoodList = string.Empty;
            string sReason = string.Empty;
            string sUserName = string.Empty;
            string sOut;
            var dtStart = DateTime.Now;
            DateTime? dtReIssue = null;

            // Issuances are handled in list order, so their header blocks appear under the last
            // top-level node in that same order.
            foreach (cEBTIssuance loopIssuanceChoice in cardItemInfo.Card.cEBTIssuanceList)
            {
                // Cleared for each issuance so a RE-ISSUE card-read link or a mailed or remote
                // reason never carries over to a later issuance in the same loop.
                dtReIssue = null;
                sReason = string.Empty;
                // Exact DateTime equality, using the clock time of IssueDt without its offset, so
                // an issuance even a second away from the transaction time adds nothing.
                if (cardItemInfo.TransactionDt == loopIssuanceChoice.IssueDt.DateTime)
                {
                    if (loopIssuanceChoice.ProrationOverrideCd != null && loopIssuanceChoice.ProrationOverrideCd.Trim() != "")
                        _presenter.ProrationCodeDescription(loopIssuanceChoice.ProrationOverrideCd);

                    // Remote loading takes precedence over a mailed reason. The reason text begins
                    // with a comma and space because it is appended straight after the clinic in
                    // the header.
                    if (loopIssuanceChoice.OfflineLoadIn)
                    {
                        sReason = ", Remote - Loaded";
                    }
                    else if (loopIssuanceChoice.EBTMailedReasonCd != null && loopIssuanceChoice.EBTMailedReasonCd.Trim() != "")
                    {
                        sReason = ", Mailed," + _presenter.MailReasonDescription(loopIssuanceChoice.EBTMailedReasonCd);
                    }

                    // The header shows the whole requested range; each food's own first- and
                    // last-use dates appear on its grid row.
                    var strDatesHeader = startdt.ToShortDateString() + "-" + enddt.ToShortDateString();

                    // "xx-xxx" is shown when the family had no clinic as of the issue date.
                    var strClinic = "xx-xxx";
                    var objFamilyClinic = _presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(loopIssuanceChoice.IssueDt.DateTime);
                    if (objFamilyClinic != null)
                        strClinic = _presenter.LocalAgencyClinic(objFamilyClinic.Cln_ID);

                    // Only these five codes set sTransType; any other code leaves the label from
                    // an earlier issuance in this loop, or the empty start value.
                    if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("ISSU"))
                    {
                        sTransType = "ISSUE";
                        didNewIssue = true;
                    }
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("REIS"))
                    {
                        sTransType = "RE-ISSUE";
                        // For a re-issue that stored card contents, dtReIssue is its issue month
                        // on _issueDay, matched below against a food's benefit month built the
                        // same way. A re-issue made during month M therefore links only to the
                        // block whose triggering food is first usable in month M.
                        if (!string.IsNullOrWhiteSpace(loopIssuanceChoice.ReadCardContentsXML))
                            dtReIssue = new DateTime(loopIssuanceChoice.IssueDtDate.Year, loopIssuanceChoice.IssueDtDate.Month, _issueDay);
                    }
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("RELO"))
                    {
                        sTransType = "RELOAD";
                    }
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("REMO"))
                    {
                        sTransType = "REMOVE";
                    }
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("TRAN"))
                    {
                        sTransType = "TRANSFER";
                    }

                    sUserName = _presenter.GetUserName(loopIssuanceChoice.InsertStfpID).ToString();
                    // A removal block lists the foods of the issuance it took back: the header is
                    // written for the first unique issuance whose benefit month is in range, and
                    // the foods are then taken from an earlier non-removal issuance.
                    if (loopIssuanceChoice.EBTIssueTypeCd == "REMO")
                    {
                        foreach (cEBTUniqueIssuance loopItem2 in loopIssuanceChoice.cEBTUniqueIssuanceList)
                        {
                            dtStart = new DateTime(loopItem2.FirstUseDtDate.Year, loopItem2.FirstUseDtDate.Month, _issueDay);
                            if (dtStart >= startdt && dtStart <= enddt)
                            {
                                // PadRight(9) aligns the time after short labels: "ISSUE: " has
                                // seven characters and gains two spaces, while "RE-ISSUE: " and
                                // "TRANSFER: " already have ten and stay as they are.
                                sOut = (sTransType + ": ").PadRight(9) + loopIssuanceChoice.IssueDt.LocalDateTime + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + strDatesHeader + ", " + sUserName + ", " + strClinic + sReason + ")";
                                // The header goes under the last top-level node. The next line
                                // reaches that header again as the last child and hangs the
                                // column-header row below it (true, with empty cells).
                                treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(sOut));
                                treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(true, "", "", "", "", "", ""));

                                // Picks the latest non-removal issuance dated at or before this
                                // removal that has a food whose saved first-use date falls on
                                // startdt's day. Several matching foods of one issuance all yield
                                // that same issuance, so FirstOrDefault returns it once.
                                var uniqueIssue = (from issue in cardItemInfo.Card.cEBTIssuanceList.Cast<cEBTIssuance>() where issue.IssueDt <= loopIssuanceChoice.IssueDt && issue.EBTIssueTypeCd != "REMO" from food in issue.cEBTIssuedFoodList.Cast<cEBTIssuedFood>() where food.FirstUseDtAsSaved.Date == startdt.Date select new { issue, food } into e orderby e.issue.IssueDt descending select e.issue).FirstOrDefault();
                                // With no such issuance, the header and column row stay without
                                // food rows, and the break ends the search over unique issuances.
                                if (uniqueIssue == null)
                                    break;

                                if (dtReIssue.HasValue && dtReIssue.Value == dtStart)
                                {
                                    var strTemp = "Click here to see what was read from the card";
                                    TreeNode node = CreateNode(strTemp);
                                    // Tag holds the ID of the issuance the foods came from, which
                                    // is the same key under which its card XML is stored in
                                    // _cardContentXML.
                                    node.Tag = uniqueIssue.ID;
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(node);
                                    // Only the first XML stored for an ID is kept. The check
                                    // avoids adding the same key twice when that issuance appears
                                    // in more than one block.
                                    if (!_cardContentXML.ContainsKey(uniqueIssue.ID))
                                        _cardContentXML.Add(uniqueIssue.ID, uniqueIssue.ReadCardContentsXML);
                                }

                                var gIssuedFoodList = new ClientList<cMyIssuedFoodList>();
                                // forRemove true makes BuildIssueContent negate each quantity, so
                                // a removal of 2 units is listed as -2.00.
                                this.BuildIssueContent(cardItemInfo.Card, uniqueIssue, startdt, enddt, gIssuedFoodList, hashFoodList, true);
                                foreach (var loopItem3 in gIssuedFoodList)
                                {
                                    // "##0.00" always prints two decimals and at least one integer
                                    // digit: 5 becomes 5.00 and 0.5 becomes 0.50.
                                    var strQty3 = loopItem3.Units.ToString("##0.00");
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(false, loopItem3.CategorySubCategoryDesc, strQty3, loopItem3.UOM, loopItem3.Direct, loopItem3.FirstUseDt, loopItem3.LastUseDt));
                                }

                                // One block per removal issuance; the first in-range unique
                                // issuance decides it.
                                break;
                            }
                        }
                    }

                    if (loopIssuanceChoice.EBTIssueTypeCd != "REMO")
                    {
                        // A transfer with no issued foods is shown from its unique issuances, with
                        // a single balance line in place of a food grid.
                        if (loopIssuanceChoice.EBTIssueTypeCd.Trim().IsEqual("TRAN") && loopIssuanceChoice.cEBTIssuedFoodList.Count == 0)
                        {
                            foreach (cEBTUniqueIssuance loopItem2 in loopIssuanceChoice.cEBTUniqueIssuanceList)
                            {
                                dtStart = new DateTime(loopItem2.FirstUseDtDate.Year, loopItem2.FirstUseDtDate.Month, _issueDay);
                                if (dtStart >= startdt && dtStart <= enddt)
                                {
                                    sOut = (sTransType + ": ").PadRight(9) + loopIssuanceChoice.IssueDt.LocalDateTime + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + strDatesHeader + ", " + sUserName + ", " + strClinic + sReason + ")";

                                    // GetGridBalance takes the place of the column-header row
                                    // here, so this block has one text line and no food rows.
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(sOut));
                                    (this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes[(this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(this.GetGridBalance(false, false, "No Foods were Transferred", "", string.Empty));
                                    // The link here uses the transfer's own ID, whereas the
                                    // removal branch uses the ID of the issuance its foods came
                                    // from.
                                    if (dtReIssue.HasValue && dtReIssue.Value == dtStart)
                                    {
                                        string strTemp = "Click here to see what was read from the card";
                                        TreeNode node = CreateNode(strTemp);
                                        node.Tag = loopIssuanceChoice.ID;
                                        treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(node);
                                        if (!_cardContentXML.ContainsKey(loopIssuanceChoice.ID))
                                            _cardContentXML.Add(loopIssuanceChoice.ID, loopIssuanceChoice.ReadCardContentsXML);
                                    }

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The first food with an in-range benefit month triggers the block,
                            // but BuildIssueContent then lists every in-range food of the
                            // issuance, not just that one.
                            foreach (cEBTIssuedFood loopItem2 in loopIssuanceChoice.cEBTIssuedFoodList)
                            {
                                dtStart = new DateTime(loopItem2.FirstUseDtDate.Year, loopItem2.FirstUseDtDate.Month, _issueDay);
                                if (dtStart >= startdt && dtStart <= enddt)
                                {
                                    sOut = (sTransType + ": ").PadRight(9) + loopIssuanceChoice.IssueDt.LocalDateTime + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + strDatesHeader + ", " + sUserName + ", " + strClinic + sReason + ")";
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(sOut));
                                    treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(true, "", "", "", "", "", ""));
                                    if (dtReIssue.HasValue && dtReIssue.Value == dtStart)
                                    {
                                        var strTemp = "Click here to see what was read from the card";
                                        TreeNode node = CreateNode(strTemp);
                                        node.Tag = loopIssuanceChoice.ID;
                                        treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(node);
                                        if (!_cardContentXML.ContainsKey(loopIssuanceChoice.ID))
                                            _cardContentXML.Add(loopIssuanceChoice.ID, loopIssuanceChoice.ReadCardContentsXML);
                                    }

                                    var gIssuedFoodList = new ClientList<cMyIssuedFoodList>();
                                    // Called without forRemove, so quantities keep their sign. The
                                    // caller's hashFoodList is passed along to be rewritten for
                                    // this issuance.
                                    this.BuildIssueContent(cardItemInfo.Card, loopIssuanceChoice, startdt, enddt, gIssuedFoodList, hashFoodList);
                                    foreach (var loopItem3 in gIssuedFoodList)
                                    {
                                        var strQty3 = loopItem3.Units.ToString("##0.00");
                                        treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(false, loopItem3.CategorySubCategoryDesc, strQty3, loopItem3.UOM, loopItem3.Direct, loopItem3.FirstUseDt, loopItem3.LastUseDt));
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills gIssuedFoodList with one row per food of issuanceitem whose benefit month is in
        /// range, and rewrites hashFoodList for that issuance. The shared table is cleared at the
        /// first in-range food, so an issuance with no food in range leaves it untouched. ISSU rows
        /// go into it directly. REIS and RELO rows, and TRAN rows that have a product ID, are
        /// collected separately and copied in afterwards. Rows for any other code are listed but
        /// never stored. Keys are new GUIDs, so two rows for the same product never collide.
        /// </summary>
        private void BuildIssueContent(cEBTCard card, cEBTIssuance issuanceitem, DateTime startdt, DateTime enddt, ClientList<cMyIssuedFoodList> gIssuedFoodList, Hashtable hashFoodList, bool forRemove = false)
        {
            string categorySubCategoryDesc = string.Empty;
            decimal Qty = 0.0M;
            string uom = string.Empty;
            int categoryNr = 0;
            string categoryName = string.Empty;
            int subCategoryNr = 0;
            string subCategoryName = string.Empty;
            string strDirectShip = string.Empty;
            bool blnWriteRecord = false;
            var hashIssuedFood = new Hashtable();
            bool blnShowForRestockOnly = false;
            foreach (cEBTIssuedFood loopItem in issuanceitem.cEBTIssuedFoodList)
            {
                var dtReferenceMonth = new DateTime(loopItem.FirstUseDtDate.Year, loopItem.FirstUseDtDate.Month, _issueDay);
                if (dtReferenceMonth >= startdt && dtReferenceMonth <= enddt)
                {
                    if (!blnWriteRecord)
                    {
                        hashFoodList.Clear();
                        blnWriteRecord = true;
                    }

                    Qty = loopItem.Quantity;
                    if (forRemove)
                        Qty *= -1;

                    strDirectShip = loopItem.DirectShipIn ? "Yes" : "No";
                    var upcName = string.Empty;
                    cMyIssuedFoodList gIssuedFood;
                    // Without a product ID, or with an empty one, only the description is set. The
                    // unit and category fields keep whatever an earlier food in this loop set, or
                    // their empty or zero start values.
                    if (loopItem.PCon_ID.HasValue && loopItem.PCon_ID.Value != Guid.Empty)
                    {
                        GetCategorySubcategoryByPCON_ID(loopItem.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryNr, ref categoryName, ref subCategoryNr, ref subCategoryName, upcName, Guid.Empty);
                    }
                    else
                        categorySubCategoryDesc = "No Foods With This Issuance";

                    gIssuedFood = null;
                    // Besides the food's first- and last-use dates as short date strings, the row
                    // carries the requested range rather than dates of its own.
                    gIssuedFood = new cMyIssuedFoodList(loopItem.PCon_ID, categorySubCategoryDesc, Qty, uom, startdt, enddt, categoryNr, categoryName, subCategoryNr, subCategoryName, strDirectShip, loopItem.FirstUseDtDate.ToShortDateString(), loopItem.LastUseDt.DateTime.ToShortDateString());
                    gIssuedFoodList.Add(gIssuedFood);
                    if (issuanceitem.EBTIssueTypeCd.IsEqual("ISSU"))
                    {
                        hashFoodList.Add(Guid.NewGuid(), gIssuedFood);
                    }
                    else if (issuanceitem.EBTIssueTypeCd.IsEqual("REIS") || issuanceitem.EBTIssueTypeCd.IsEqual("RELO"))
                    {
                        blnShowForRestockOnly = true;
                        hashIssuedFood.Add(Guid.NewGuid(), gIssuedFood);
                    }
                    else if (issuanceitem.EBTIssueTypeCd.IsEqual("TRAN") && gIssuedFood.PCon_ID.HasValue && gIssuedFood.PCon_ID != Guid.Empty)
                    {
                        blnShowForRestockOnly = true;
                        hashIssuedFood.Add(Guid.NewGuid(), gIssuedFood);
                    }
                }
            }

            // Each issuance has one code, so the ISSU path and the restock path never both add to
            // hashFoodList in one call. This clear repeats the one made at the first in-range
            // food, just before the restock rows are copied in.
            if (blnShowForRestockOnly)
            {
                hashFoodList.Clear();
            }

            foreach (var loopItem in hashIssuedFood.Values)
            {
                hashFoodList.Add(Guid.NewGuid(), loopItem);
            }

            // Rows are ordered with SortByCategoryAndSubCategory before the caller writes them as
            // grid lines.
            gIssuedFoodList.Sort((category1, category2) => this.SortByCategoryAndSubCategory(category1, category2));
        }

        /// <summary>
        /// Adds audit nodes for the card's remote issuances whose status-dependent time equals
        /// cardItemInfo.TransactionDt. Each match yields one block, started by its first remote
        /// food that is in the month range and has record type RMAV; foods of other record types
        /// never start a block. This method sets no new-issue flag and writes no card-read link.
        /// </summary>
        private void BuildRemoteIssueGrid(cMyCardTransactionsInfo cardItemInfo, DateTime startdt, DateTime enddt, TreeView treAudit, ref Hashtable hashFoodList)
        {
            var current = new TreeNode();
            string sTransType = string.Empty;
            string sFoodList = string.Empty;
            string sReason = string.Empty;
            string sUserName = string.Empty;
            string sOut;
            var dtStart = DateTime.Now;

            foreach (cEBTRemoteIssuance loopIssuanceChoice in cardItemInfo.Card.cEBTRemoteIssuanceList)
            {
                var dt = DateTime.Now;
                // The time matched against the transaction depends on status: not-sent uses the
                // issue time, pending uses the time it was sent available, and cancelled uses the
                // cancel time. Each falls back to the issue time when its own time is unset.
                if (loopIssuanceChoice.StatusCd == "NOTS")
                {
                    // For not-sent, the clock time of IssueDt is used without conversion to local
                    // time, whereas the other branches use LocalDateTime.
                    dt = loopIssuanceChoice.IssueDt.DateTime;
                    sReason = "Remote - Not Sent";
                }
                else if (loopIssuanceChoice.StatusCd == "AVAL")
                {
                    if (loopIssuanceChoice.SentAvailableDt.HasValue)
                        dt = loopIssuanceChoice.SentAvailableDt.Value.LocalDateTime;
                    else
                        dt = loopIssuanceChoice.IssueDt.DateTime;

                    sReason = "Remote - Pending";
                }
                else if (loopIssuanceChoice.StatusCd == "CANC")
                {
                    if (loopIssuanceChoice.CancelDt.HasValue)
                        dt = loopIssuanceChoice.CancelDt.Value.LocalDateTime;
                    else
                        dt = loopIssuanceChoice.IssueDt.LocalDateTime;

                    sReason = "Remote - Cancelled";
                }
                else
                    dt = loopIssuanceChoice.IssueDt.LocalDateTime;

                if (cardItemInfo.TransactionDt == dt)
                {
                    // Only an empty string is skipped here. A null code still reaches the
                    // presenter call.
                    if (loopIssuanceChoice.ProrationOverrideCd != "")
                        _presenter.ProrationCodeDescription(loopIssuanceChoice.ProrationOverrideCd);

                    var strDatesHeader = startdt.ToShortDateString() + "-" + enddt.ToShortDateString();
                    var strClinic = "xx-xxx";
                    var objFamilyClinic = _presenter.CurrentBenefitFamily.get_CurrentFamilyClinicAsOf(loopIssuanceChoice.IssueDt.DateTime);
                    if (objFamilyClinic != null)
                        strClinic = _presenter.LocalAgencyClinic(objFamilyClinic.Cln_ID);

                    // Only these three codes set a label; any other code keeps the one from an
                    // earlier match, or the empty start value.
                    if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("ISSU"))
                        sTransType = "ISSUE";
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("REIS"))
                        sTransType = "RE-ISSUE";
                    else if (loopIssuanceChoice.EBTIssueTypeCd.IsEqual("RELO"))
                        sTransType = "RELOAD";

                    sUserName = _presenter.GetUserName(loopIssuanceChoice.InsertStfpID).ToString();
                    foreach (cEBTRemoteIssuedFood loopItem2 in loopIssuanceChoice.cEBTRemoteIssuedFoodList)
                    {
                        dtStart = new DateTime(loopItem2.FirstUseDtDate.Year, loopItem2.FirstUseDtDate.Month, _issueDay);
                        if (dtStart >= startdt && dtStart <= enddt && loopItem2.RecordTypeCd == "RMAV")
                        {
                            // The header shows the status-dependent time dt. The reason gets its
                            // own ", " here because remote reasons carry no leading comma.
                            sOut = (sTransType + ": ").PadRight(9) + dt.ToString() + " (" + FormatCardNumber(cardItemInfo.Card.CardNr.ToString()) + ", " + strDatesHeader + ", " + sUserName + ", " + strClinic + ", " + sReason + ")";
                            (this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Add(CreateNode(sOut));
                            (this.treAudit).Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(true, "", "", "", "", "", ""));

                            var clientIssuedFoodList = new ClientList<cReturnedFormula>();
                            var gIssuedFood = new ClientList<cMyIssuedFoodList>();
                            // BuildRemoteIssueContent fills gIssuedFood for this remote issuance
                            // and receives the shared hashFoodList as well.
                            BuildRemoteIssueContent(cardItemInfo.Card, loopIssuanceChoice, startdt, enddt, gIssuedFood, hashFoodList);
                            foreach (var loopItem3 in gIssuedFood)
                            {
                                var strQty3 = loopItem3.Units.ToString("##0.00");
                                treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes[treAudit.Nodes[(this.treAudit).Nodes.Count - 1].Nodes.Count - 1].Nodes.Add(GetIssuanceGridLines(false, loopItem3.CategorySubCategoryDesc, strQty3, loopItem3.UOM, loopItem3.Direct, loopItem3.FirstUseDt, loopItem3.LastUseDt));
                            }

                            // One block per remote issuance.
                            break;
                        }
                    }
                }
            }
        }
    }
}
