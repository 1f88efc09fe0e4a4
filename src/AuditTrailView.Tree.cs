/*
 * Builds the audit trail tree for one income family's EBT cards, one top-level node per date
 * bucket, and records which buckets can have their balances printed. BuildTree gets the buckets,
 * then for each bucket asks GetCardTransaction_Info for every card's entries in that date range,
 * merges and sorts them by time, and passes each one by its type code to a builder method that
 * adds rows to treAudit. During a bucket, infoList holds the running issued-food balances and
 * issueSaveList holds a snapshot taken after issues, purchases and returns. The fields
 * hPrintBalIssueFoodList, _printbucketList and cmdPrintBalance are refilled on each call for
 * balance printing.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Principal;

using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Library;
using TALMEBEX.Infrastructure.Control;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.UserController.Interface.BusinessEntities;
using Microsoft.VisualBasic;
 namespace TALMEBEX.FoodBenefitsEBT
{

    public partial class AuditTrailView
    {

        //added 1/17/2012 patch 24  
        //wo#3653
        //build audit trail tree
        private void BuildTree(int incomeFamilyIndex)
        {
            // The mouse lock taken below is released in the finally block even if a builder
            // throws; the "Ready" status is shown only when every bucket finishes.
            try
            {
                _presenter.CallLockMouse();
                _presenter.DisplayStatus("Loading Audit Data...");


                // Emptied here and refilled further down with every bucket's remaining balances,
                // so entries from an earlier call do not build up.
                hPrintBalIssueFoodList.Clear();

                // Declared outside the loop because the bucket index is used again near the end of
                // the loop body to fetch the printable bucket.
                int I = 0;

                ClientList<cMyBucketDateRange> bktList = null;
                Hashtable infoList = null;

                // One list is reused for all buckets and cleared at the start of each one, so a
                // bucket never sees another bucket's transactions.
                ClientList<cMyCardTransactionsInfo> cardtransactianList = new ClientList<cMyCardTransactionsInfo>();
                Hashtable issueSaveList = null;

                bktList = BuildBuckets(incomeFamilyIndex);
                // Descending by StartDt, so the newest bucket gets the first top-level node and
                // older buckets follow beneath it.
                bktList.SortList("StartDt", ListSortDirection.Descending);

                //make sure the the printbucketLis is empty
                if (_printbucketList == null)
                {
                    // The print bucket list is created on first use and cleared on later calls, so
                    // it holds only buckets from this build.
                    _printbucketList = new ClientList<cMyBucketDateRange>();
                }
                else
                {
                    _printbucketList.Clear();
                }

                for (I = 0; I <= bktList.Count - 1; I++)
                {
                    cardtransactianList.Clear();
                    DateTime bktStartDate = bktList[I].StartDt;
                    DateTime bktEndDate = bktList[I].EndtDt;

                    //if bktList have 12 bucket + 1 "All Remaining" bucket, skip the "All Remaining" bucket
                    if (bktList[I].DateRange == "All Remaining")
                    {
                        // This is a break, not a continue, so reaching the "All Remaining" bucket
                        // ends the loop and no bucket sorted after it is processed.
                        break;
                    }

                    //Add the Bucket 
                    treAudit.Nodes.Add(BuildFirstLevel(bktStartDate, bktEndDate));

                    // New tables for each bucket, so issued-food balances and the snapshot never
                    // carry over from one bucket to the next.
                    infoList = new Hashtable();
                    issueSaveList = new Hashtable();

                    ClientList<cEBTCard> cardList = new ClientList<cEBTCard>();
                    cardList.AddRange(_presenter.CurrentBenefitFamily.cIncomeFamilyList[incomeFamilyIndex].cEBTCardList);
                    if (cardList.Count > 1)
                    {
                        // Sorted by EarliestTransDate ascending so the card that passes firstTime
                        // as true is the earliest one; with a single card no sort is needed.
                        cardList.SortList("EarliestTransDate", ListSortDirection.Ascending);
                    }
                    bool firstTime = true;
                    foreach (cEBTCard card in cardList)
                    {
                        // firstTime is true only for the first card, so returned-formula entries,
                        // which belong to the income family rather than to a card, are gathered
                        // once per bucket even when several cards exist.
                        cardtransactianList.AddRange(GetCardTransaction_Info(card, bktStartDate, bktEndDate, firstTime));
                        firstTime = false;
                    }
                    // Entries from every card are merged here and ordered by time; the builders
                    // below depend on this order to apply issues, purchases and adjustments to
                    // infoList in sequence.
                    cardtransactianList.SortList("TransactionDt", ListSortDirection.Ascending);

                    string lastTransetionType = string.Empty;
                    bool lastIsTransferType = false;
                    bool isIssued = false;
                    foreach (cMyCardTransactionsInfo transactionInfo in cardtransactianList)
                    {
                        // Cleared before each transaction, so the HOTC check and the end-of-bucket
                        // check see only the state left while handling the most recent
                        // transaction.
                        _bBalancePrinted4PurchaseOrAdjustment = false;
                        // An unknown type code adds no row but still updates the last-type
                        // tracking at the bottom of the loop.
                        switch (transactionInfo.TransactionType)
                        {
                            case "SETP":
                                //Set Up transaction
                                BuildSetUpTransactionText(transactionInfo, bktStartDate, bktEndDate, treAudit);
                                break;
                            case "ISSU":
                                // infoList and isIssued are passed by ref, so the builder can
                                // replace the table itself; isIssued is shared by all issues in
                                // this bucket and is not reset between them.
                                BuildIssueGrid(transactionInfo, bktStartDate, bktEndDate, treAudit, ref infoList, ref isIssued);

                                // The snapshot is rebuilt from CloneMe of each current entry under
                                // new Guid keys; the keys of infoList are not kept.
                                issueSaveList.Clear();
                                foreach (cMyIssuedFoodList issueInfo in infoList.Values)
                                {
                                    issueSaveList.Add(Guid.NewGuid(), issueInfo.CloneMe());
                                }
                                break;
                            case "RMOT":
                                BuildRemoteIssueGrid(transactionInfo, bktStartDate, bktEndDate, treAudit, ref infoList);
                                //add handling for cancelled
                                if (transactionInfo.IsCancelled)
                                {
                                    infoList.Clear();
                                    foreach (cMyIssuedFoodList infoIn in issueSaveList.Values)
                                    {
                                        infoList.Add(Guid.NewGuid(), infoIn.CloneMe());
                                    }
                                }
                                break;
                            case "PURC":
                                // infoList is passed by value here, so the builder can change its
                                // entries but cannot replace the table; the snapshot is then taken
                                // from the updated balances.
                                BuildPurchaseGrid(transactionInfo, bktStartDate, bktEndDate, treAudit, infoList);
                                issueSaveList.Clear();
                                foreach (cMyIssuedFoodList infoIn in infoList.Values)
                                {
                                    issueSaveList.Add(Guid.NewGuid(), infoIn.CloneMe());
                                }
                                break;
                            case "ADJU":
                                // No snapshot is taken after an adjustment, so in a sequence ISSU,
                                // ADJU, then a cancelled RMOT, infoList is restored to the state
                                // after ISSU and the adjustment's effect is dropped.
                                BuildAdjustmentGrid(transactionInfo, bktStartDate, bktEndDate, treAudit, ref infoList);
                                break;
                            case "RADJ":
                                // Remote adjustments are rolled back the same way as remote issues
                                // when cancelled.
                                BuildRemoteAdjustmentGrid(transactionInfo, bktStartDate, bktEndDate, treAudit, ref infoList);
                                //add handling for cancelled
                                if (transactionInfo.IsCancelled)
                                {
                                    infoList.Clear();
                                    foreach (cMyIssuedFoodList infoIn in issueSaveList.Values)
                                    {
                                        infoList.Add(Guid.NewGuid(), infoIn.CloneMe());
                                    }
                                }
                                break;
                            case "HOTC":
                                // Before a hot-card row, the balance is shown only if food
                                // remains, no purchase or adjustment printed it, and the previous
                                // transaction was an issue.
                                if (infoList.Count > 0 && !_bBalancePrinted4PurchaseOrAdjustment)
                                {
                                    if (lastTransetionType == "ISSU")
                                    {
                                        BuildBalanceGrid(infoList, treAudit, false);
                                    }
                                }
                                // The reason code returned by the text builder is compared with
                                // "REPL" below.
                                string reason = BuildTransactionText(transactionInfo, bktStartDate, bktEndDate, treAudit);
                                //added 01/24/2012 patch 25 
                                //wo#3644
                                //to fix issue that audit trail showing replacement smart card as Issued
                                //only clear issue stroage for replacement card
                                if (_presenter.EBTDeliveryMode.IsEqual("Smart Card") && reason.IsEqual("REPL"))
                                {
                                    // Clearing both tables means later transactions in this bucket
                                    // start from empty balances, and a later cancelled remote
                                    // entry has nothing to restore.
                                    infoList.Clear();
                                    issueSaveList.Clear();
                                }
                                break;
                            case "RETN":
                                //added 3/27/2012
                                //WO#4004
                                BuildReturnedFormulaGrid(bktStartDate, bktEndDate, transactionInfo.TransactionDt, treAudit, infoList);
                                issueSaveList.Clear();
                                foreach (cMyIssuedFoodList infoIn in infoList.Values)
                                {
                                    issueSaveList.Add(Guid.NewGuid(), infoIn.CloneMe());
                                }
                                break;

                        }
                        // The last type and transfer flag are kept for the end-of-bucket balance
                        // check below.
                        lastTransetionType = transactionInfo.TransactionType;
                        lastIsTransferType = transactionInfo.IsTranfer;
                    }

                    //Print Balance at bucket end date if have balance and did not print by previous transaction
                    if ((infoList.Count > 0 && !_bBalancePrinted4PurchaseOrAdjustment && cardtransactianList.Count > 0) 
                        && lastTransetionType != "HOTC" && lastTransetionType != "SETP" && !lastIsTransferType)
                    {
                        BuildBalanceGrid(infoList, treAudit, false);
                    }

                    //added 12/09/2011 patch 24
                    //wo#3686
                    //save this bucket issued info
                    if (infoList != null)
                    {
                        // Every bucket's remaining balances are added under new Guid keys, so this
                        // table holds entries from all buckets of the build.
                        foreach (cMyIssuedFoodList infoIn in infoList.Values)
                        {
                            hPrintBalIssueFoodList.Add(Guid.NewGuid(), infoIn.CloneMe());
                        }
                    }

                    //wo#4053
                    //just expand the last parent node to move it to the last of tree
                    if (bktStartDate.Date <= DateTime.Today.Date)
                    {
                        if (bktEndDate.Date >= DateTime.Today.Date)
                        {
                            treAudit.Nodes[treAudit.Nodes.Count - 1].Expand();
                        }
                    }

                    //issueID not in Audittrial
                    //wo#3653
                    if (infoList.Count > 0)
                    {
                        cMyBucketDateRange myBucket = bktList[I];
                        if (myBucket.EndtDt.Date >= DateTime.Today)
                        {
                            _printbucketList.Add(myBucket);
                        }
                    }
                }

                //wo#3805
                //add the "All Remaining" if have more that 1 available bucket for printing
                if (_printbucketList.Count > 0)
                {
                    // The print button is enabled only when at least one bucket qualifies.
                    cmdPrintBalance.Enabled = true;
                    if (_printbucketList.Count > 1)
                    {
                        // With two or more printable buckets, an "All Remaining" entry with fixed
                        // dates is put at index 0, so it comes ahead of the real buckets in the
                        // list.
                        _printbucketList.Insert(0, new cMyBucketDateRange("All Remaining", Convert.ToDateTime("01/01/1900"), Convert.ToDateTime("01/01/1900")));
                    }
                }
                else
                {
                    cmdPrintBalance.Enabled = false;
                }


                _presenter.DisplayStatus("Ready");
            }
            finally
            {
                _presenter.CallUnLockMouse();
            }
            
        }


        //added 2/01/2012
        //wo#3648
        //Get transaction info for the date range 
        private ClientList<cMyCardTransactionsInfo> GetCardTransaction_Info(cEBTCard card, DateTime startdt, DateTime enddt, bool firstTime)
        {
            // Entries are added source by source in no time order; the caller sorts the merged
            // list by TransactionDt.
            ClientList<cMyCardTransactionsInfo> cardTransactionList = new ClientList<cMyCardTransactionsInfo>();

            //Get the card transactions first
            foreach (cEBTCardTransaction cardTransaction in card.cEBTCardTransactionList)
            {
                // The date range is inclusive at both ends and compares dates only, so time of day
                // is ignored; .Value needs TransactionDt to be set.
                if (cardTransaction.TransactionDt.Value.Date >= startdt.Date)
                {
                    if (cardTransaction.TransactionDt.Value.Date <= enddt.Date)
                    {
                        // Setup transactions keep their own code so the caller can build setup
                        // text for them.
                        if (cardTransaction.EBTTransactionTypeCd == "SETP")
                        {
                            cardTransactionList.Add(new cMyCardTransactionsInfo(startdt, enddt, cardTransaction.TransactionDt.Value.DateTime, cardTransaction.EBTTransactionTypeCd, card));

                        }
                        else if (cardTransaction.EBTTransactionTypeCd != "HOTC" || cardTransaction.HotCardReasonCd != "9999")
                        {
                            cardTransactionList.Add(new cMyCardTransactionsInfo(startdt, enddt, cardTransaction.TransactionDt.Value.DateTime, "HOTC", card));
                        }
                    }
                }
            }

            // issueDate is reused by all the issuance loops below and is rebuilt for each food
            // item before it is compared.
            DateTime issueDate = new DateTime();
            //Get the issued food second
            foreach (cEBTIssuance issuance in card.cEBTIssuanceList)
            {
                if (issuance.EBTIssueTypeCd != "REMO")
                {
                    // A transfer issuance with no issued foods is matched through its unique
                    // issuances, and only a first-use date equal to the bucket start date counts.
                    if (issuance.EBTIssueTypeCd.Trim().IsEqual("TRAN") && issuance.cEBTIssuedFoodList.Count == 0) // transfer case // no issued food item, then one unique issuance
                    {
                        if ((from UniqueIss in issuance.cEBTUniqueIssuanceList.Cast<cEBTUniqueIssuance>() where UniqueIss.FirstUseDtAsSaved.Date == startdt.Date select UniqueIss).Count() > 0)
                        {
                            // The issue date of the issuance, not the first-use date, sets the
                            // entry's time, so it sorts by when the issue happened.
                            cMyCardTransactionsInfo info = new cMyCardTransactionsInfo(startdt, enddt, issuance.IssueDt.DateTime, "ISSU", card);
                            info.IsTranfer = true;
                            cardTransactionList.Add(info);
                        }
                    }
                    else
                    {
                        foreach (cEBTIssuedFood issuetFood in issuance.cEBTIssuedFoodList)
                        {
                            // The year and month come from the food's first-use date and the day
                            // comes from _issueDay; with _issueDay 5 and first use in March, the
                            // date is March 5. The DateTime constructor throws if _issueDay is
                            // greater than the number of days in that month.
                            issueDate = new DateTime(issuetFood.FirstUseDtDate.Year, issuetFood.FirstUseDtDate.Month, _issueDay);
                            if (issueDate.Date >= startdt.Date && issueDate.Date <= enddt.Date)
                            {
                                cMyCardTransactionsInfo info = new cMyCardTransactionsInfo(startdt, enddt, issuance.IssueDt.DateTime, "ISSU", card);
                                // A transfer issuance that has issued foods is still flagged, so
                                // the caller can skip the closing balance when a bucket ends on
                                // it.
                                info.IsTranfer = issuance.EBTIssueTypeCd.Trim().IsEqual("TRAN");
                                cardTransactionList.Add(info);
                                // A single match is enough, so each issuance yields at most one
                                // ISSU entry however many of its foods fall in range.
                                break;
                            }
                        }
                    }
                }

                // REMO issuances are skipped by the branch above and handled only here, through
                // their unique issuances.
                if (issuance.EBTIssueTypeCd == "REMO")
                {
                    foreach (cEBTUniqueIssuance uniqueIssuance in issuance.cEBTUniqueIssuanceList)
                    {
                        issueDate = new DateTime(uniqueIssuance.FirstUseDtDate.Year, uniqueIssuance.FirstUseDtDate.Month, _issueDay);
                        if (issueDate.Date >= startdt.Date && issueDate.Date <= enddt.Date)
                        {
                            cardTransactionList.Add(new cMyCardTransactionsInfo(startdt, enddt, issuance.IssueDt.DateTime, "ISSU", card));
                            break;
                        }
                    }
                }
            }

            //added for Remote issuance
            //09/28/2017
            //WO#22777
            //check to see if any FND4 value exist 
            //for a particular month
            foreach (cEBTRemoteIssuance remoteIssue in card.cEBTRemoteIssuanceList)
            {
                // Only remote issuances with status NOTS, AVAL or CANC are considered; any other
                // status adds no entry.
                if (remoteIssue.StatusCd == "NOTS" || remoteIssue.StatusCd == "AVAL" || remoteIssue.StatusCd == "CANC")
                {
                    foreach (cEBTRemoteIssuedFood remoteIssuetFood in remoteIssue.cEBTRemoteIssuedFoodList)
                    {
                        issueDate = new DateTime(remoteIssuetFood.FirstUseDtDate.Year, remoteIssuetFood.FirstUseDtDate.Month, _issueDay);
                        // This pass takes only RMAV food records and makes RMOT entries; the next
                        // pass takes ADJU records from the same remote issuances.
                        if (issueDate.Date >= startdt.Date && issueDate.Date <= enddt.Date && remoteIssuetFood.RecordTypeCd == "RMAV")
                        {
                            DateTime dtTime;
                            dtTime = new DateTime();

                            //check status
                            if (remoteIssue.StatusCd == "NOTS")
                            {
                                dtTime = remoteIssue.IssueDt.DateTime;
                            }
                            else if(remoteIssue.StatusCd == "AVAL")
                            {
                                if (remoteIssue.SentAvailableDt != null)
                                {
                                    dtTime = remoteIssue.SentAvailableDt.Value.DateTime;
                                }
                                else
                                {
                                    dtTime = remoteIssue.IssueDt.DateTime;
                                }

                            }
                            //only if cancelled
                            else if (remoteIssue.StatusCd == "CANC")
                            {
                                if (remoteIssue.CancelDt != null)
                                {
                                    dtTime = remoteIssue.CancelDt.Value.DateTime;
                                }
                                else
                                {
                                    dtTime = remoteIssue.IssueDt.DateTime;
                                }
                            }
                            else
                            {
                                dtTime = remoteIssue.IssueDt.DateTime;
                            }

                            cMyCardTransactionsInfo info = new cMyCardTransactionsInfo(startdt, enddt, dtTime, "RMOT", card);

                            // The cancelled flag tells the caller to restore the balance snapshot
                            // after building this row.
                            if (remoteIssue.StatusCd == "CANC")
                            {
                                info.IsCancelled = true;
                            }
                            else
                            {
                                info.IsCancelled = false;
                            }

                            cardTransactionList.Add(info);
                            // Each remote issuance gives at most one RMOT entry per bucket.
                            break;
                        }
                    }
                }     
            }

            //added for Remote adjustment
            //11/17/2018
            //WO#31109
            //check to see if any FND4 exist for a particular month
            foreach (cEBTRemoteIssuance remoteIssue in card.cEBTRemoteIssuanceList)
            {
                // Same status filter and time selection as the pass above, but only for ADJU
                // records, which become RADJ entries.
                if (remoteIssue.StatusCd == "NOTS" || remoteIssue.StatusCd == "AVAL" || remoteIssue.StatusCd == "CANC")
                {
                    foreach (cEBTRemoteIssuedFood remoteIssuetFood in remoteIssue.cEBTRemoteIssuedFoodList)
                    {
                        issueDate = new DateTime(remoteIssuetFood.FirstUseDtDate.Year, remoteIssuetFood.FirstUseDtDate.Month, _issueDay);
                        if (issueDate.Date >= startdt.Date && issueDate.Date <= enddt.Date && remoteIssuetFood.RecordTypeCd == "ADJU")
                        {
                            DateTime dtTime;
                            dtTime = new DateTime();

                            //check status
                            if (remoteIssue.StatusCd == "NOTS")
                            {
                                dtTime = remoteIssue.IssueDt.DateTime;
                            }
                            else if (remoteIssue.StatusCd == "AVAL")
                            {
                                if (remoteIssue.SentAvailableDt != null)
                                {
                                    dtTime = remoteIssue.SentAvailableDt.Value.DateTime;
                                }
                                else
                                {
                                    dtTime = remoteIssue.IssueDt.DateTime;
                                }

                            }
                            //only if cancelled
                            else if (remoteIssue.StatusCd == "CANC")
                            {
                                if (remoteIssue.CancelDt != null)
                                {
                                    dtTime = remoteIssue.CancelDt.Value.DateTime;
                                }
                                else
                                {
                                    dtTime = remoteIssue.IssueDt.DateTime;
                                }
                            }
                            else
                            {
                                dtTime = remoteIssue.IssueDt.DateTime;
                            }

                            //minus 1 minute
                            //because want remote
                            //ADJ must process after 
                            //every other transaction 
                            //that occurrs at this time
                            //because when this adj begins
                            //its inventory updates will be invalid
                            //if any other transactions occur after
                            //this transaction's processing time
                            dtTime = dtTime.AddMinutes(-1);

                            //is processed just like purchased, but
                            //has to show before purchases
                            cMyCardTransactionsInfo info = new cMyCardTransactionsInfo(startdt, enddt, dtTime, "RADJ", card);

                            if (remoteIssue.StatusCd == "CANC")
                            {
                                info.IsCancelled = true;
                            }
                            else
                            {
                                info.IsCancelled = false;
                            }

                            cardTransactionList.Add(info);
                            // Each remote issuance gives at most one RADJ entry per bucket.
                            break;
                        }
                    }
                }
            }


            //Get the purchases third
            foreach (cARFD4 cardPurchase in card.cARFD4List)
            {
                // Purchases are matched on LocalTxnDtTime by date only, inclusive at both ends.
                if (cardPurchase.LocalTxnDtTime.Date >= startdt.Date)
                {
                    if (cardPurchase.LocalTxnDtTime.Date <= enddt.Date)
                    {
                        // A purchase with no cARFE2 records adds no entry, so it never reaches the
                        // purchase builder.
                        if (cardPurchase.cARFE2List != null && cardPurchase.cARFE2List.Count > 0)
                        {
                            cMyCardTransactionsInfo info = new cMyCardTransactionsInfo(startdt, enddt, cardPurchase.LocalTxnDtTime.DateTime, "PURC", card);
                            // The purchase ID is carried on the entry so the purchase can be
                            // matched to this transaction later.
                            info.TransactionID= cardPurchase.ID;
 
                            cardTransactionList.Add(info);
                        }
                    }
                }
            }

            //Get the adjustment fourth
            foreach (cEBTAdjustmentTransaction cardAdjustment in card.cEBTAdjustmentTransactionList)
            {
                // Adjustments are matched by date like card transactions; .Value needs
                // TransactionDt to be set.
                if (cardAdjustment.TransactionDt.Value.Date >= startdt.Date)
                {
                    if (cardAdjustment.TransactionDt.Value.Date <= enddt.Date)
                    {
                        cardTransactionList.Add(new cMyCardTransactionsInfo(startdt, enddt, cardAdjustment.TransactionDt.Value.DateTime, "ADJU", card));
                    }
                }
            }

            //Added for returned food formulas
            //added 3/27/2012
            //WO#4004

            SortedSet<DateTime> returnedDates = new SortedSet<DateTime>();

            //get this income family's participants
            ClientList<cParticipant> participants = _presenter.CurrentBenefitFamily.CurrentParticipants;

            //get the cards only on first time through
            //because we do not want to duplicate returned food 
            //rows, only need to show for this bucket's ending date
            if (firstTime)
            {
                // Participants without a current income family are skipped before IncF_ID is read.
                foreach (cParticipant participant in participants)
                {
                    if (participant.CurrentParticipantIncFamily != null)
                    {
                        if (participant.CurrentParticipantIncFamily.IncF_ID == card.IncF_ID &&  participant.cReturnedFormulaList.Count > 0)
                        {
                            foreach (cReturnedFormula returnedFormula in participant.cReturnedFormulaList)
                            {
                                // The first-use date part is compared with startdt itself, not
                                // startdt.Date, so a match needs startdt to have no time of day;
                                // the same holds for enddt on the next check.
                                if (returnedFormula.FirstUseDtToUse.Date == startdt)
                                {
                                    if (returnedFormula.LastUseDtToUse.Date == enddt)
                                    {
                                        //only creat transaction for unique return dates
                                        if (returnedDates.Contains(returnedFormula.ReturnDt.DateTime) == false)
                                        {
                                            cardTransactionList.Add(new cMyCardTransactionsInfo(startdt, enddt, returnedFormula.ReturnDt.DateTime, "RETN", card));
                                            returnedDates.Add(returnedFormula.ReturnDt.DateTime);                                          
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // The list may be empty when the card has nothing in the range; the caller then adds
            // nothing for this card.
            return cardTransactionList;
        }
	}
}
