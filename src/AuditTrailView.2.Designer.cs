using System;
using System.ComponentModel;
using Microsoft.VisualBasic;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;

namespace TALMEBEX.FoodBenefitsEBT
{
    public partial class AuditTrailView : Infrastructure.Layout.BaseClass_Form, IAuditTrialView
    {
        private void GetMostRecentIssueOrReIssueList(TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTCard card, DateTime startdt, DateTime endDt, System.Collections.Hashtable input_hIssueFoodList, ref DateTime IssueReIssueDt)
        {
            TALMEBEX.Infrastructure.Interface.BusinessEntities.ClientList<cMyCardTransactionsInfo> cardinfos = new();
            var x = new DateTime();
            string categoryTypeCd = string.Empty;
            string categoryNm = string.Empty;
            int categoryCount = 0;
            string defCatgNm = string.Empty;
            int defCatgOrder = 0;
            string defSubcatgNm = string.Empty;
            string displayUnitDesc = string.Empty;
            cMyIssuedFoodList cmyissuedfoodlist = null;
            TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuance issuance = _presenter.GetLatestIssuance(startdt, false);
            foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuedFood issuedfoods in issuance.cEBTIssuedFoodList)
            {
                x = new DateTime(System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Year), System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Month), this._issueDay);
                if (x >= startdt & x <= endDt)
                {
                    if (WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "ISSU") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "REIS") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "RELO") || WICExtensions.IsEqual(issuance.EBTIssueTypeCd, "TRAN"))
                    {
                        cardinfos.Add(new cMyCardTransactionsInfo(startdt, endDt, issuance.IssueDt.DateTime, issuance.EBTIssueTypeCd.ToUpper(), card));
                    }
                }
            }

            foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuance remoteIssuance in card.cEBTRemoteIssuanceList)
            {
                if (remoteIssuance.StatusCd == "NOTS" || remoteIssuance.StatusCd == "AVAL" || remoteIssuance.StatusCd == "CANC")
                {
                    foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuedFood issuedfoods in remoteIssuance.cEBTRemoteIssuedFoodList)
                    {
                        x = new DateTime(System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Year), System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Month), this._issueDay);
                        if (x >= startdt & x <= endDt)
                        {
                            if (WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "ISSU") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "REIS") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "RELO") || WICExtensions.IsEqual(remoteIssuance.EBTIssueTypeCd, "TRAN"))
                            {
                                var localTime = new DateTime();
                                if (remoteIssuance.StatusCd == "NOTS")
                                    localTime = System.Convert.ToDateTime(remoteIssuance.IssueDt.DateTime);
                                else if (remoteIssuance.StatusCd == "AVAL")
                                {
                                    if (remoteIssuance.SentAvailableDt.HasValue)
                                        localTime = System.Convert.ToDateTime(remoteIssuance.SentAvailableDt.Value.DateTime);
                                    else
                                        localTime = System.Convert.ToDateTime(remoteIssuance.IssueDt.DateTime);
                                }
                                else if (remoteIssuance.StatusCd == "CANC")
                                {
                                    if (remoteIssuance.CancelDt.HasValue)
                                        localTime = System.Convert.ToDateTime(remoteIssuance.CancelDt.Value.DateTime);
                                    else
                                        localTime = System.Convert.ToDateTime(remoteIssuance.IssueDt.DateTime);
                                }
                                else
                                    localTime = System.Convert.ToDateTime(remoteIssuance.IssueDt.DateTime);
                                cardinfos.Add(new cMyCardTransactionsInfo(startdt, endDt, localTime, remoteIssuance.EBTIssueTypeCd.ToUpper(), card));
                            }
                        }
                    }
                }
            }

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
                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuance issuance1 in card.cEBTIssuanceList)
                {
                    if (issuance1.IssueDt.DateTime == lastIssueOrReissueInfo.TransactionDt)
                    {
                        bIsIssueFound = true;
                        IssueReIssueDt = System.Convert.ToDateTime(issuance1.IssueDt.DateTime);
                        foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuedFood issuedfoods in issuance1.cEBTIssuedFoodList)
                        {
                            x = new DateTime(System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Year), System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Month), this._issueDay);
                            if (x >= startdt & x <= endDt)
                            {
                                if (issuedfoods.PCon_ID is not null && issuedfoods.PCon_ID.Value != Guid.Empty)
                                {
                                    GetCategorySubcategoryByPCON_ID(issuedfoods.PCon_ID.Value, ref categoryTypeCd, ref categoryNm, ref categoryCount, ref defCatgNm, ref defCatgOrder, ref defSubcatgNm, displayUnitDesc, Guid.Empty);
                                }
                                else
                                {
                                    categoryNm = "No Foods With This Issuance";
                                }

                                string DirectShipIn;
                                if (issuedfoods.DirectShipIn)
                                    DirectShipIn = "Yes";
                                else
                                    DirectShipIn = "No";
                                cmyissuedfoodlist = new cMyIssuedFoodList(issuedfoods.PCon_ID, categoryNm, issuedfoods.Quantity, categoryTypeCd, startdt, endDt, categoryCount, defCatgNm, defCatgOrder, defSubcatgNm, DirectShipIn, issuedfoods.FirstUseDtDate.ToShortDateString(), issuedfoods.LastUseDt.DateTime.ToShortDateString());
                                input_hIssueFoodList.Add(Guid.NewGuid(), cmyissuedfoodlist);
                            }
                        }
                    }
                }
            }

            if (!bIsIssueFound && lastIssueOrReissueInfo is not null)
            {
                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuance remoteIssuance1 in card.cEBTRemoteIssuanceList)
                {
                    // The transaction date is the one listed above for the remote issuance's status.
                    if (((remoteIssuance1.StatusCd == "AVAL" ? remoteIssuance1.SentAvailableDt : remoteIssuance1.StatusCd == "CANC" ? remoteIssuance1.CancelDt : null) ?? remoteIssuance1.IssueDt).DateTime == lastIssueOrReissueInfo.TransactionDt)
                    {
                        IssueReIssueDt = System.Convert.ToDateTime(remoteIssuance1.IssueDt.DateTime);
                        foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuedFood issuedfoods in remoteIssuance1.cEBTRemoteIssuedFoodList)
                        {
                            if (issuedfoods.RecordTypeCd == "RMAV")
                            {
                                x = new DateTime(System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Year), System.Convert.ToInt32(issuedfoods.FirstUseDtDate.Month), this._issueDay);
                                if (x >= startdt & x <= endDt)
                                {
                                    if (issuedfoods.PCon_ID is not null && issuedfoods.PCon_ID.Value != Guid.Empty)
                                    {
                                        GetCategorySubcategoryByPCON_ID(issuedfoods.PCon_ID.Value, ref categoryTypeCd, ref categoryNm, ref categoryCount, ref defCatgNm, ref defCatgOrder, ref defSubcatgNm, displayUnitDesc, Guid.Empty);
                                    }
                                    else
                                    {
                                        categoryNm = "No Foods With This Issuance";
                                    }

                                    string DirectShipIn;
                                    if (issuedfoods.DirectShipIn)
                                        DirectShipIn = "Yes";
                                    else
                                        DirectShipIn = "No";
                                    cmyissuedfoodlist = new cMyIssuedFoodList(issuedfoods.PCon_ID, categoryNm, issuedfoods.Quantity, categoryTypeCd, startdt, endDt, categoryCount, defCatgNm, defCatgOrder, defSubcatgNm, DirectShipIn, issuedfoods.FirstUseDtDate.ToShortDateString(), issuedfoods.LastUseDt.DateTime.ToShortDateString());
                                    input_hIssueFoodList.Add(Guid.NewGuid(), cmyissuedfoodlist);
                                }
                            }
                        }

                        return;
                    }
                }
            }
        }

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
                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cParticipant participant in _presenter.CurrentBenefitFamily.CurrentParticipants)
                {
                    // ** Only get participants for selected income family...
                    if (participant.CurrentParticipantIncFamily is not null && participant.CurrentParticipantIncFamily.IncF_ID == _presenter.SelectedEconomicUnit)
                    {
                        i += 1;
                        TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cCertificationTermination certTermin = participant.LatestCertificationTermination;
                        var sbCertificationEnding = new System.Text.StringBuilder();
                        var certEndingDt = "";

                        string recordsortkey = participant.FullNameLastNameFirst + i.ToString();
                        if (certTermin is not null)
                        {
                            if (certTermin.ReinstateDt.HasValue)
                            {
                                certEndingDt = Convert.ToString(participant.LatestCertificationEndDateString);
                            }
                            else
                            {
                                certEndingDt = Convert.ToString(certTermin.EffectiveDt.ToString("MM/dd/yyyy"));
                            }
                        }
                        else
                        {
                            certEndingDt = Convert.ToString(participant.LatestCertificationEndDateString);
                        }

                        sbCertificationEnding.Append(participant.FullNameFirstNameFirst + ": ");
                        sbCertificationEnding.Append(string.Format(incFamilyCertPrefaceMsg, certEndingDt));
                        var nextMonthBeginDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, _issueDay);
                        if (!string.IsNullOrWhiteSpace(certEndingDt))
                        {
                            if (DateTime.Parse(certEndingDt).CompareTo(nextMonthBeginDate) >= 0)
                                _participantCertEndLines.Add(recordsortkey, sbCertificationEnding.ToString());
                        }
                    }
                }
            }
        }

        private TALMEBEX.Infrastructure.Interface.BusinessEntities.ClientList<cMyBucketDateRange> BuildBuckets(int incomeFamilyIndex)
        {
            var buckets = new TALMEBEX.Infrastructure.Interface.BusinessEntities.ClientList<cMyBucketDateRange>();
            int isEarliestIssueFoodMonth = 1;
            int j = 0;
            bool bFound = false;
            int numOfDays = this._presenter.NumberofDaysBeforeArchivingEBT;
            foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTCard card in _presenter.CurrentBenefitFamily.cIncomeFamilyList[incomeFamilyIndex].cEBTCardList)
            {
                if (card.cEBTIssuanceList.Count > 0)
                {
                    card.cEBTIssuanceList.SortList("IssueDt", ListSortDirection.Descending);
                    if (card.cEBTIssuanceList[0].cEBTIssuedFoodList.Count > 0)
                    {
                        if (card.cEBTIssuanceList[0].cEBTIssuedFoodList[0].FirstUseDtDate.Day.ToString() is not null)
                        {
                            isEarliestIssueFoodMonth = System.Convert.ToInt32(card.cEBTIssuanceList[0].cEBTIssuedFoodList[0].FirstUseDtDate.Day);
                        }
                    }
                }
                else
                {
                    isEarliestIssueFoodMonth = 1;
                }

                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuance issuance in card.cEBTIssuanceList)
                {
                    issuance.cEBTIssuedFoodList.SortList("FirstUseDt", ListSortDirection.Ascending);
                    foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTIssuedFood issuedfood in issuance.cEBTIssuedFoodList)
                    {
                        var tmpstartDate = new DateTime();
                        var tmpendDate = new DateTime();
                        DateTime currentDate = System.DateTime.Now.Date;
                        var curmonth = new DateTime(currentDate.Year, currentDate.Month, this._issueDay);
                        var excludeThisIssueFood = false;
                        tmpstartDate = new DateTime(System.Convert.ToInt32(issuedfood.FirstUseDtDate.Year), System.Convert.ToInt32(issuedfood.FirstUseDtDate.Month), isEarliestIssueFoodMonth);
                        tmpendDate = System.Convert.ToDateTime(tmpstartDate.AddMonths(1).AddDays(-1d));
                        if (!chkIncludeArchive.Checked && tmpstartDate < curmonth && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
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

                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuance remoteIssuance in card.cEBTRemoteIssuanceList)
                {
                    if (remoteIssuance.StatusCd == "NOTS" || remoteIssuance.StatusCd == "AVAL" || remoteIssuance.StatusCd == "CANC")
                    {
                        remoteIssuance.cEBTRemoteIssuedFoodList.SortList("FirstUseDt", ListSortDirection.Ascending);
                        foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTRemoteIssuedFood remoteIssuedFood in remoteIssuance.cEBTRemoteIssuedFoodList)
                        {
                            var tmpstartDate = new DateTime();
                            var tmpendDate = new DateTime();
                            var excludeThisIssueFood = false;
                            tmpstartDate = new DateTime(System.Convert.ToInt32(remoteIssuedFood.FirstUseDtDate.Year), System.Convert.ToInt32(remoteIssuedFood.FirstUseDtDate.Month), isEarliestIssueFoodMonth);
                            tmpendDate = System.Convert.ToDateTime(tmpstartDate.AddMonths(1).AddDays(-1d));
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

                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cEBTCardTransaction cardTrans in card.cEBTCardTransactionList)
                {
                    var tmpstartDate = new DateTime();
                    var tmpendDate = new DateTime();
                    var excludeThisIssueFood = false;
                    if (cardTrans.TransactionDtDate.HasValue)
                    {
                        tmpstartDate = new DateTime(System.Convert.ToInt32(cardTrans.TransactionDtDate.Value.Year), System.Convert.ToInt32(cardTrans.TransactionDtDate.Value.Month), isEarliestIssueFoodMonth);
                    }
                    else
                    {
                        tmpstartDate = new DateTime(System.Convert.ToInt32(cardTrans.TransactionDt.Value.ToLocalTime().Year), System.Convert.ToInt32(cardTrans.TransactionDt.Value.ToLocalTime().Month), isEarliestIssueFoodMonth);
                    }

                    tmpendDate = System.Convert.ToDateTime(tmpstartDate.AddMonths(1).AddDays(-1d));
                    if (!chkIncludeArchive.Checked && DateAndTime.DateDiff(DateInterval.Day, tmpstartDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1) > numOfDays)
                    {
                        excludeThisIssueFood = true;
                    }

                    if (!excludeThisIssueFood)
                    {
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

                foreach (TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.cARFD4 arfd4 in card.cARFD4List)
                {
                    var tmpstartDate = new DateTime();
                    var tmpendDate = new DateTime();
                    var excludeARFD4 = false;
                    tmpstartDate = new DateTime(System.Convert.ToInt32(arfd4.LocalTxnDtTime.Year), System.Convert.ToInt32(arfd4.LocalTxnDtTime.Month), isEarliestIssueFoodMonth);
                    tmpendDate = Convert.ToDateTime(tmpstartDate.AddMonths(1).AddDays(-1D));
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

        private string BuildFirstLevel(DateTime startDt, DateTime EndDt)
        {
            return Strings.Format(startDt, "MM/dd/yyyy").ToString() + " to " + Strings.Format(EndDt, "MM/dd/yyyy").ToString();
        }
    }
}
