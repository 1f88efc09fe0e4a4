using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.VisualBasic;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView
    {
        /// <summary>
        /// Fills input_hIssueFoodList with the foods of the most recent issue, reissue, relocation
        /// or transfer that has food in the period, and sets IssueReIssueDt to its issue date. A
        /// local issuance with that exact time wins over a remote one. If no candidate is found,
        /// the list and IssueReIssueDt are left as they were.
        /// </summary>
        private void GetMostRecentIssueOrReIssueList(cEBTCard card, DateTime startdt, DateTime endDt, Hashtable input_hIssueFoodList, ref DateTime IssueReIssueDt)
        {
            ClientList<cMyCardTransactionsInfo> cardinfos = new();
            var benefitMonth = new DateTime();
            string uom = string.Empty;
            string categorySubCategoryDesc = string.Empty;
            int categoryNr = 0;
            string categoryName = string.Empty;
            int subCategoryNr = 0;
            string subCategoryName = string.Empty;
            string upcName = string.Empty;
            cMyIssuedFoodList cmyissuedfoodlist = null;
            // Only the latest local issuance as of startdt is checked here. Older local issuances
            // never become candidates.
            cEBTIssuance issuance = _presenter.GetLatestIssuance(startdt, false);
            foreach (cEBTIssuedFood issuedfoods in issuance.cEBTIssuedFoodList)
            {
                // Each food's first-use date is moved to _issueDay of its month before the period
                // check, so day 17 of month 3 counts as day _issueDay of month 3. DateTime throws
                // if _issueDay is not valid for that month.
                benefitMonth = new DateTime(issuedfoods.FirstUseDtDate.Year, issuedfoods.FirstUseDtDate.Month, this._issueDay);
                if (benefitMonth >= startdt & benefitMonth <= endDt)
                {
                    if (WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "ISSU") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "REIS") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "RELO") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "TRAN"))
                    {
                        // One candidate is added per food in the period, so the same issuance can
                        // appear several times. Duplicates do not change which time sorts first.
                        cardinfos.Add(new cMyCardTransactionsInfo(startdt, endDt, issuance.IssueDt.DateTime, issuance.EBTIssueTypeCd.ToUpper(), card));
                    }
                }
            }

            foreach (cEBTRemoteIssuance remoteIssuance in card.cEBTRemoteIssuanceList)
            {
                // Only these three statuses count, the same as in the remote grid and the buckets.
                if (remoteIssuance.StatusCd == "NOTS" || remoteIssuance.StatusCd == "AVAL" || remoteIssuance.StatusCd == "CANC")
                {
                    foreach (cEBTRemoteIssuedFood issuedfoods in remoteIssuance.cEBTRemoteIssuedFoodList)
                    {
                        benefitMonth = new DateTime(issuedfoods.FirstUseDtDate.Year, issuedfoods.FirstUseDtDate.Month, this._issueDay);
                        if (benefitMonth >= startdt & benefitMonth <= endDt)
                        {
                            if (WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "ISSU") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "REIS") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "RELO") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "TRAN"))
                            {
                                // The candidate time is the status event time, or the issue date
                                // when that time is missing. The match against remote issuances
                                // further down uses the same rule.
                                var localTime = new DateTime();
                                if (remoteIssuance.StatusCd == "NOTS")
                                    localTime = remoteIssuance.IssueDt.DateTime;
                                else if (remoteIssuance.StatusCd == "AVAL")
                                {
                                    if (remoteIssuance.SentAvailableDt.HasValue)
                                        localTime = remoteIssuance.SentAvailableDt.Value.DateTime;
                                    else
                                        localTime = remoteIssuance.IssueDt.DateTime;
                                }
                                else if (remoteIssuance.StatusCd == "CANC")
                                {
                                    if (remoteIssuance.CancelDt.HasValue)
                                        localTime = remoteIssuance.CancelDt.Value.DateTime;
                                    else
                                        localTime = remoteIssuance.IssueDt.DateTime;
                                }
                                else
                                    localTime = remoteIssuance.IssueDt.DateTime;
                                cardinfos.Add(new cMyCardTransactionsInfo(startdt, endDt, localTime, remoteIssuance.EBTIssueTypeCd.ToUpper(), card));
                            }
                        }
                    }
                }
            }

            // Descending order puts the most recent transaction time at index 0.
            cardinfos.SortList("TransactionDt", ListSortDirection.Descending);
            cMyCardTransactionsInfo lastIssueOrReissueInfo = null;
            if (cardinfos.Count > 0)
            {
                lastIssueOrReissueInfo = cardinfos[0];
            }

            // **flag if we found an issue
            bool bIsIssueFound = false;
            if (lastIssueOrReissueInfo is not null)
            {
                foreach (cEBTIssuance cardIssuance in card.cEBTIssuanceList)
                {
                    // The match needs exactly the same time, down to the tick. Every local
                    // issuance with that time is used, because the loop does not stop at the first
                    // one.
                    if (cardIssuance.IssueDt.DateTime == lastIssueOrReissueInfo.TransactionDt)
                    {
                        bIsIssueFound = true;
                        IssueReIssueDt = cardIssuance.IssueDt.DateTime;
                        foreach (cEBTIssuedFood issuedfoods in cardIssuance.cEBTIssuedFoodList)
                        {
                            benefitMonth = new DateTime(issuedfoods.FirstUseDtDate.Year, issuedfoods.FirstUseDtDate.Month, this._issueDay);
                            if (benefitMonth >= startdt & benefitMonth <= endDt)
                            {
                                if (issuedfoods.PCon_ID is not null && issuedfoods.PCon_ID.Value != Guid.Empty)
                                {
                                    GetCategorySubcategoryByPCON_ID(issuedfoods.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryNr, ref categoryName, ref subCategoryNr, ref subCategoryName, upcName, Guid.Empty);
                                }
                                else
                                {
                                    // A food with no PCon_ID still gets a balance entry, labelled
                                    // with this text.
                                    categorySubCategoryDesc = "No Foods With This Issuance";
                                }

                                string DirectShipIn;
                                if (issuedfoods.DirectShipIn)
                                    DirectShipIn = "Yes";
                                else
                                    DirectShipIn = "No";
                                cmyissuedfoodlist = new cMyIssuedFoodList(issuedfoods.PCon_ID, categorySubCategoryDesc, issuedfoods.Quantity, uom, startdt, endDt, categoryNr, categoryName, subCategoryNr, subCategoryName, DirectShipIn, issuedfoods.FirstUseDtDate.ToShortDateString(), issuedfoods.LastUseDt.DateTime.ToShortDateString());
                                // A fresh Guid key means entries never collide, so one PCon_ID can
                                // have several entries.
                                input_hIssueFoodList.Add(Guid.NewGuid(), cmyissuedfoodlist);
                            }
                        }
                    }
                }
            }

            // Remote issuances are used only when no local issuance had the winning time.
            if (!bIsIssueFound && lastIssueOrReissueInfo is not null)
            {
                foreach (cEBTRemoteIssuance remoteIssuance in card.cEBTRemoteIssuanceList)
                {
                    // The transaction date is the one listed above for the remote issuance's status.
                    if (((remoteIssuance.StatusCd == "AVAL" ? remoteIssuance.SentAvailableDt : remoteIssuance.StatusCd == "CANC" ? remoteIssuance.CancelDt : null) ?? remoteIssuance.IssueDt).DateTime == lastIssueOrReissueInfo.TransactionDt)
                    {
                        // The match is on the status time, but IssueReIssueDt takes the issue
                        // date.
                        IssueReIssueDt = remoteIssuance.IssueDt.DateTime;
                        foreach (cEBTRemoteIssuedFood issuedfoods in remoteIssuance.cEBTRemoteIssuedFoodList)
                        {
                            // Only RMAV records become balance entries. Other record types of the
                            // remote issuance are ignored here.
                            if (issuedfoods.RecordTypeCd == "RMAV")
                            {
                                benefitMonth = new DateTime(issuedfoods.FirstUseDtDate.Year, issuedfoods.FirstUseDtDate.Month, this._issueDay);
                                if (benefitMonth >= startdt & benefitMonth <= endDt)
                                {
                                    if (issuedfoods.PCon_ID is not null && issuedfoods.PCon_ID.Value != Guid.Empty)
                                    {
                                        GetCategorySubcategoryByPCON_ID(issuedfoods.PCon_ID.Value, ref uom, ref categorySubCategoryDesc, ref categoryNr, ref categoryName, ref subCategoryNr, ref subCategoryName, upcName, Guid.Empty);
                                    }
                                    else
                                    {
                                        categorySubCategoryDesc = "No Foods With This Issuance";
                                    }

                                    string DirectShipIn;
                                    if (issuedfoods.DirectShipIn)
                                        DirectShipIn = "Yes";
                                    else
                                        DirectShipIn = "No";
                                    cmyissuedfoodlist = new cMyIssuedFoodList(issuedfoods.PCon_ID, categorySubCategoryDesc, issuedfoods.Quantity, uom, startdt, endDt, categoryNr, categoryName, subCategoryNr, subCategoryName, DirectShipIn, issuedfoods.FirstUseDtDate.ToShortDateString(), issuedfoods.LastUseDt.DateTime.ToShortDateString());
                                    input_hIssueFoodList.Add(Guid.NewGuid(), cmyissuedfoodlist);
                                }
                            }
                        }

                        // Stops at the first remote match, unlike the local loop above.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one certification end line per participant of the selected income family into
        /// _participantCertEndLines. Nothing is built when the message is empty, has no {0}
        /// placeholder, or lines already exist, so a second call adds no duplicates.
        /// </summary>
        private void BuildPrintData(DateTime startdt, DateTime endDt)
        {
            string incFamilyCertPrefaceMsg = string.Empty;
            var validMessage = true;

            // ** Building participant certification end messages...
            incFamilyCertPrefaceMsg = _presenter.CertificationEndMessage;
            if (string.IsNullOrEmpty(incFamilyCertPrefaceMsg))
            {
                validMessage = false;
            }
            else if (!incFamilyCertPrefaceMsg.Contains("{0}"))
            {
                validMessage = false;
            }
            else if (_participantCertEndLines.Count > 0)
            {
                validMessage = false;
            }

            if (validMessage)
            {
                var i = 0;
                foreach (cParticipant participant in _presenter.CurrentBenefitFamily.CurrentParticipants)
                {
                    // ** Only get participants for selected income family...
                    if (participant.CurrentParticipantIncFamily is not null && participant.CurrentParticipantIncFamily.IncF_ID == _presenter.SelectedEconomicUnit)
                    {
                        // The counter is added to the sort key, so two participants with the same
                        // name get different keys and Add does not throw.
                        i += 1;
                        cCertificationTermination certTermin = participant.LatestCertificationTermination;
                        var sbCertificationEnding = new System.Text.StringBuilder();
                        var certEndingDt = "";

                        string recordsortkey = participant.FullNameLastNameFirst + i.ToString();
                        // With a termination that was not reinstated, the termination's effective
                        // date is shown. Otherwise the latest certification end date is shown.
                        if (certTermin is not null)
                        {
                            if (certTermin.ReinstateDt.HasValue)
                            {
                                certEndingDt = participant.LatestCertificationEndDateString;
                            }
                            else
                            {
                                certEndingDt = certTermin.EffectiveDt.ToString("MM/dd/yyyy");
                            }
                        }
                        else
                        {
                            certEndingDt = participant.LatestCertificationEndDateString;
                        }

                        sbCertificationEnding.Append(participant.FullNameFirstNameFirst + ": ");
                        // string.Format throws FormatException if the message holds placeholders
                        // other than {0}.
                        sbCertificationEnding.Append(string.Format(incFamilyCertPrefaceMsg, certEndingDt));
                        // The cut-off is _issueDay of the current month. A line is kept only when
                        // the end date is on or after it.
                        var nextMonthBeginDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, _issueDay);
                        if (!string.IsNullOrWhiteSpace(certEndingDt))
                        {
                            // DateTime.Parse reads the text with the current culture, so the end
                            // date strings must match that culture's date order.
                            if (DateTime.Parse(certEndingDt).CompareTo(nextMonthBeginDate) >= 0)
                                _participantCertEndLines.Add(recordsortkey, sbCertificationEnding.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the monthly date ranges for one income family's cards. Each range starts on
        /// bucketStartDay of a month and ends the day before the same day of the next month, so day
        /// 15 of month 3 gives day 15 of month 3 to day 14 of month 4. Ranges are unique by start
        /// date and kept in order of first appearance, not sorted.
        /// </summary>
        private ClientList<cMyBucketDateRange> BuildBuckets(int incomeFamilyIndex)
        {
            var buckets = new ClientList<cMyBucketDateRange>();
            int bucketStartDay = 1;
            int j = 0;
            bool bFound = false;
            int numOfDays = this._presenter.NumberofDaysBeforeArchivingEBT;
            foreach (cEBTCard card in _presenter.CurrentBenefitFamily.cIncomeFamilyList[incomeFamilyIndex].cEBTCardList)
            {
                // A card whose newest issuance has no food keeps the start day from the previous
                // card.
                if (card.cEBTIssuanceList.Count > 0)
                {
                    // Sorting puts the newest issuance first, so its first food sets this card's
                    // start day.
                    card.cEBTIssuanceList.SortList("IssueDt", ListSortDirection.Descending);
                    if (card.cEBTIssuanceList[0].cEBTIssuedFoodList.Count > 0)
                    {
                        if (card.cEBTIssuanceList[0].cEBTIssuedFoodList[0].FirstUseDtDate.Day.ToString() is not null)
                        {
                            bucketStartDay = card.cEBTIssuanceList[0].cEBTIssuedFoodList[0].FirstUseDtDate.Day;
                        }
                    }
                }
                else
                {
                    bucketStartDay = 1;
                }

                foreach (cEBTIssuance issuance in card.cEBTIssuanceList)
                {
                    issuance.cEBTIssuedFoodList.SortList("FirstUseDt", ListSortDirection.Ascending);
                    foreach (cEBTIssuedFood issuedfood in issuance.cEBTIssuedFoodList)
                    {
                        var tmpstartDate = new DateTime();
                        var tmpendDate = new DateTime();
                        DateTime currentDate = DateTime.Now.Date;
                        var curmonth = new DateTime(currentDate.Year, currentDate.Month, this._issueDay);
                        var excludeThisIssueFood = false;
                        // new DateTime throws ArgumentOutOfRangeException when bucketStartDay is
                        // past the last day of that month, for example day 31 in a 30-day month.
                        tmpstartDate = new DateTime(issuedfood.FirstUseDtDate.Year, issuedfood.FirstUseDtDate.Month, bucketStartDay);
                        tmpendDate = tmpstartDate.AddMonths(1).AddDays(-1d);
                        // With archives hidden, a local issuance month is dropped only if it
                        // started before this month's issue day and more than numOfDays days ago.
                        // The remote, card transaction and ARFD4 checks below use the day count
                        // alone.
                        if (!chkIncludeArchive.Checked && tmpstartDate < curmonth && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
                        {
                            excludeThisIssueFood = true;
                        }

                        if (!excludeThisIssueFood)
                        {
                            bFound = false;
                            j = 0;
                            // A linear search on start date keeps one range per start date across
                            // all cards and sources.
                            while (j <= buckets.Count - 1)
                            {
                                if (buckets[j].StartDt == tmpstartDate)
                                {
                                    bFound = true;
                                    break;
                                }

                                j += 1;
                            }

                            if (!bFound)
                            {
                                buckets.Add(new cMyBucketDateRange(tmpstartDate, tmpendDate));
                            }
                        }
                    }
                }

                foreach (cEBTRemoteIssuance remoteIssuance in card.cEBTRemoteIssuanceList)
                {
                    if (remoteIssuance.StatusCd == "NOTS" || remoteIssuance.StatusCd == "AVAL" || remoteIssuance.StatusCd == "CANC")
                    {
                        remoteIssuance.cEBTRemoteIssuedFoodList.SortList("FirstUseDt", ListSortDirection.Ascending);
                        foreach (cEBTRemoteIssuedFood remoteIssuedFood in remoteIssuance.cEBTRemoteIssuedFoodList)
                        {
                            var tmpstartDate = new DateTime();
                            var tmpendDate = new DateTime();
                            var excludeThisIssueFood = false;
                            tmpstartDate = new DateTime(remoteIssuedFood.FirstUseDtDate.Year, remoteIssuedFood.FirstUseDtDate.Month, bucketStartDay);
                            tmpendDate = tmpstartDate.AddMonths(1).AddDays(-1d);
                            if (!chkIncludeArchive.Checked && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
                            {
                                excludeThisIssueFood = true;
                            }

                            if (!excludeThisIssueFood)
                            {
                                bFound = false;
                                j = 0;
                                while (j <= buckets.Count - 1)
                                {
                                    if (buckets[j].StartDt == tmpstartDate)
                                    {
                                        bFound = true;
                                        break;
                                    }

                                    j += 1;
                                }

                                if (!bFound)
                                {
                                    buckets.Add(new cMyBucketDateRange(tmpstartDate, tmpendDate));
                                }
                            }
                        }
                    }
                }

                foreach (cEBTCardTransaction cardTrans in card.cEBTCardTransactionList)
                {
                    var tmpstartDate = new DateTime();
                    var tmpendDate = new DateTime();
                    var excludeThisIssueFood = false;
                    if (cardTrans.TransactionDtDate.HasValue)
                    {
                        tmpstartDate = new DateTime(cardTrans.TransactionDtDate.Value.Year, cardTrans.TransactionDtDate.Value.Month, bucketStartDay);
                    }
                    else
                    {
                        // Without a stored local date, the transaction time is converted to local
                        // time before its month is taken.
                        tmpstartDate = new DateTime(cardTrans.TransactionDt.Value.ToLocalTime().Year, cardTrans.TransactionDt.Value.ToLocalTime().Month, bucketStartDay);
                    }

                    tmpendDate = tmpstartDate.AddMonths(1).AddDays(-1d);
                    if (!chkIncludeArchive.Checked && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
                    {
                        excludeThisIssueFood = true;
                    }

                    if (!excludeThisIssueFood)
                    {
                        // Only SETP, CPIN, FPIN, UNLK, REIN, REPL and HOTC transactions can add a
                        // range. HOTC with reason code 9999 and every other type are excluded.
                        if (!(cardTrans.EBTTransactionTypeCd == "SETP"))
                        {
                            if (!(cardTrans.EBTTransactionTypeCd == "CPIN"))
                            {
                                if (!(cardTrans.EBTTransactionTypeCd == "FPIN"))
                                {
                                    if (!(cardTrans.EBTTransactionTypeCd == "UNLK"))
                                    {
                                        if (!(cardTrans.EBTTransactionTypeCd == "REIN"))
                                        {
                                            if (!(cardTrans.EBTTransactionTypeCd == "REPL"))
                                            {
                                                if (cardTrans.EBTTransactionTypeCd == "HOTC")
                                                {
                                                    if (cardTrans.HotCardReasonCd == "9999")
                                                    {
                                                        excludeThisIssueFood = true;
                                                    }
                                                }
                                                else
                                                {
                                                    excludeThisIssueFood = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!excludeThisIssueFood)
                    {
                        bFound = false;
                        j = 0;
                        while (j <= buckets.Count - 1)
                        {
                            if (buckets[j].StartDt == tmpstartDate)
                            {
                                bFound = true;
                                break;
                            }

                            j += 1;
                        }

                        if (!bFound)
                        {
                            buckets.Add(new cMyBucketDateRange(tmpstartDate, tmpendDate));
                        }
                    }
                }

                foreach (cARFD4 arfd4 in card.cARFD4List)
                {
                    var tmpstartDate = new DateTime();
                    var tmpendDate = new DateTime();
                    var excludeARFD4 = false;
                    tmpstartDate = new DateTime(arfd4.LocalTxnDtTime.Year, arfd4.LocalTxnDtTime.Month, bucketStartDay);
                    tmpendDate = tmpstartDate.AddMonths(1).AddDays(-1D);
                    // An ARFD4 record with no ARFE2 entries never adds a range.
                    if (arfd4.cARFE2List.Count != 0)
                    {
                        if (!chkIncludeArchive.Checked && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
                        {
                            excludeARFD4 = true;
                        }

                        if (!excludeARFD4)
                        {
                            bFound = false;
                            j = 0;
                            while (j <= buckets.Count - 1)
                            {
                                if (buckets[j].StartDt == tmpstartDate)
                                {
                                    bFound = true;
                                    break;
                                }

                                j += 1;
                            }

                            if (!bFound)
                            {
                                buckets.Add(new cMyBucketDateRange(tmpstartDate, tmpendDate));
                            }
                        }
                    }
                }
            }

            return buckets;
        }

        /// <summary>
        /// Formats the period label with two-digit month and day and a four-digit year, joining the
        /// two dates with " to ".
        /// </summary>
        private string BuildFirstLevel(DateTime startDt, DateTime EndDt)
        {
            return Strings.Format(startDt, "MM/dd/yyyy").ToString() + " to " + Strings.Format(EndDt, "MM/dd/yyyy").ToString();
        }
    }
}
