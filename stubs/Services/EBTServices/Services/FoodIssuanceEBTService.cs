// Stand-in for the EBT food issuance service: issues and transfers benefits to the card of the data file and reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// Issues the selected benefits (or the transfers of a replacement card) to the economic
    /// unit's card, reads the card, and tells the card and transfer state.
    /// </summary>
    public class FoodIssuanceEBTService : IFoodIssuanceEBTService
    {
        #region Fields

        private readonly EBTSession _session;
        private readonly CardEBTService _card;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the session and the card.
        /// </summary>
        public FoodIssuanceEBTService(EBTSession session, CardEBTService card)
        {
            this._session = session;
            this._card = card;
        }

        #endregion

        #region Properties

        /// <summary>True when EBT.EBTDeliveryMethod is "Online".</summary>
        public bool IsOnline
        {
            get { return this._session.IsOnline; }
        }

        /// <summary>True for a smart card (not online).</summary>
        public bool IsOffline
        {
            get { return !this._session.IsOnline; }
        }

        /// <summary>Family worked on.</summary>
        public cBenefitFamily CurrentBenefitFamily
        {
            get { return this._session.Family; }
        }

        /// <summary>Economic unit worked on.</summary>
        public cIncomeFamily CurrentIncomeFamily
        {
            get { return this._session.CurrentIncomeFamily; }
        }

        /// <summary>The unit's most recent card, or null.</summary>
        public cEBTCard MostRecentActiveCard
        {
            get { return this._session.ActiveCard; }
        }

        /// <summary>The unit's latest hot card, or null.</summary>
        public cEBTCard MostRecentHotCard
        {
            get { return this._session.HotCard; }
        }

        /// <summary>The signed-in staff person.</summary>
        public Guid CurrentStfpID
        {
            get { return this._session.StfpID; }
        }

        /// <summary>First day of the current issuance period.</summary>
        public DateTime CurrentPeriodIssuanceDate
        {
            get { return this._session.CurrentPeriodIssuanceDate; }
        }

        /// <summary>True when the card has been read.</summary>
        public bool HasCardBeenRead
        {
            get { return this._session.CardRead; }
        }

        /// <summary>True when new issuances are selected and not yet written.</summary>
        public bool HasNewBenefits
        {
            get { return this._session.NewIssuances.Count > 0; }
        }

        /// <summary>True when anything is selected or unselected.</summary>
        public bool HasAnythingToWrite
        {
            get { return this._session.NewIssuances.Count > 0 || this._session.DeletedIssuances.Count > 0; }
        }

        /// <summary>True when the hot card has periods its replacement does not hold yet.</summary>
        public bool AnyTransfersPending
        {
            get { return this.PendingTransferDates.Count > 0; }
        }

        /// <summary>True when a transfer is pending on a smart card not yet read.</summary>
        public bool DoesTransferRequireCardRead
        {
            get { return this.AnyTransfersPending && this.IsOffline && !this.HasCardBeenRead; }
        }

        /// <summary>Periods with a transfer pending.</summary>
        public List<IssuanceDates> PendingTransferDates
        {
            get { return this._session.PendingTransferDates(); }
        }

        /// <summary>Items to transfer, by period.</summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToTransfer
        {
            get { return this._session.ItemsToTransfer; }
        }

        /// <summary>The items to transfer, or null when there are none.</summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> DisplayItemsToTransfer
        {
            get { return this._session.ItemsToTransfer.Count == 0 ? null : this._session.ItemsToTransfer; }
        }

        /// <summary>Benefits on the card after the last read or write.</summary>
        public List<BenefitsData> LatestBenefits
        {
            get { return this._session.LatestBenefits; }
        }

        /// <summary>The benefits on the card, one line each, for the signature pad.</summary>
        public string IssuanceDescriptionForSignature
        {
            get
            {
                return string.Join(Environment.NewLine, this.LatestBenefits.Select(benefit => string.Format("{0:d} - {1:d} {2}: {3:0.##} {4}",
                    benefit.FirstUseDt, benefit.LastUseDt, benefit.FoodDescription, benefit.Quantity, benefit.UOM)));
            }
        }

        #endregion

        #region Methods

        /// <summary>Forgets the benefits of the last read or write.</summary>
        public void Reset()
        {
            this._session.LatestBenefits.Clear();
        }

        /// <summary>Forgets the card read.</summary>
        public void ResetCardService()
        {
            this._session.CardRead = false;
            this._session.ItemsOnCard.Clear();
        }

        /// <summary>
        /// Reads the unit's card (online, the host's automatic balance read); false with no card,
        /// CardServiceReadCardException when it cannot be read.
        /// </summary>
        public bool ReadItemsOnCard()
        {
            return this._card.Read(this.MostRecentActiveCard, this.IsOnline);
        }

        /// <summary>True when a transfer is pending for the period starting on the date.</summary>
        public bool TransferDatePending(DateTime firstDate)
        {
            return this.PendingTransferDates.Any(period => period.FirstDate == firstDate.Date);
        }

        /// <summary>
        /// True when there are items to issue; quantitiesChanged is true when they would change
        /// what the card was read to hold for a period it holds already.
        /// </summary>
        public bool ItemsToIssueQuantitiesChanged(ref bool quantitiesChanged)
        {
            quantitiesChanged = this._session.EUBalanceToIssueItems.Any(pair => this._session.ItemsOnCard.ContainsKey(pair.Key) && pair.Value.Any(item => item.QuantityToBeIssued != item.CurrentBalance));
            return this._session.ItemsToIssue.Count > 0;
        }

        /// <summary>
        /// Writes the items to issue (or to transfer) to the unit's card, one issuance per period
        /// holding what the period's balance gains (a manual adjustment, when a reason is given,
        /// holds what the clerk changed), marks the selected issuances issued and the unselected
        /// ones deleted, and has the card read the periods back.
        /// </summary>
        public void IssueBenefits(string issueOverrideReason, string reissueOverrideReason, string mailReason, string manualAdjustReasonCode, string manualAdjustReason, bool forTransfer)
        {
            cEBTCard card = this.MostRecentActiveCard;
            if (card == null || (this.IsOffline && !this._session.Host.CardReadSucceeds))
            {
                throw new CardServiceReadCardException("The card could not be read.");
            }

            Dictionary<IssuanceDates, ClientList<IssuanceItem>> written = forTransfer ? this._session.ItemsToTransfer : this._session.ItemsToIssue;
            List<cEBTIssuance> issuances = new List<cEBTIssuance>();
            foreach (KeyValuePair<IssuanceDates, ClientList<IssuanceItem>> period in written)
            {
                bool reissue = this._session.NewIssuances.Any(item => item.EBTIssueTypeCd == "REIS" && item.FirstUseDtDate == period.Key.FirstDate);
                cEBTIssuance issuance = new cEBTIssuance
                {
                    ID = Guid.NewGuid(), EBTC_ID = card.ID, IssueDt = DateTimeOffset.Now, EBTIssueTypeCd = forTransfer ? "TRAN" : (reissue ? "REIS" : "ISSU"),
                    EBTMailedReasonCd = mailReason, ProrationOverrideCd = string.IsNullOrWhiteSpace(reissueOverrideReason) ? issueOverrideReason : reissueOverrideReason, InsertStfpID = this.CurrentStfpID
                };
                cEBTAdjustmentTransaction adjustment = new cEBTAdjustmentTransaction
                {
                    ID = Guid.NewGuid(), EBTC_ID = card.ID, TransactionDt = DateTimeOffset.Now, TransTypeCd = "MANU", ManAdjReasonCd = manualAdjustReasonCode, InsertStfpID = this.CurrentStfpID
                };
                ClientList<IssuanceItem> onCard = this._session.CardBalance(card, period.Key);
                ClientList<EUBalanceToIssueItem> balances;
                this._session.EUBalanceToIssueItems.TryGetValue(period.Key, out balances);
                foreach (IssuanceItem item in period.Value)
                {
                    EUBalanceToIssueItem balance = forTransfer || string.IsNullOrWhiteSpace(manualAdjustReasonCode) || balances == null ? null : balances.Find(candidate => candidate.BaseItem == item);
                    decimal intended = balance == null ? item.NewQuantity : balance.B2IQuantity;
                    item.Quantity = item.NewQuantity;
                    if (intended != EBTSession.Quantity(onCard, item))
                    {
                        issuance.cEBTIssuedFoodList.Add(new cEBTIssuedFood { ID = Guid.NewGuid(), EBTI_ID = issuance.ID, PCon_ID = this._session.ContainerOf(item), Quantity = intended - EBTSession.Quantity(onCard, item), DirectShipIn = this._session.IsDirectShip(period.Key, item), FirstUseDt = period.Key.FirstDate, LastUseDt = period.Key.LastDate });
                    }
                    if (item.NewQuantity != intended)
                    {
                        adjustment.cEBTAdjustmentFoodList.Add(new cEBTAdjustmentFood { ID = Guid.NewGuid(), EBTA_ID = adjustment.ID, PCon_ID = this._session.ContainerOf(item), Quantity = item.NewQuantity - intended, FirstUseDt = period.Key.FirstDate, LastUseDt = period.Key.LastDate });
                    }
                }
                card.cEBTIssuanceList.Add(issuance);
                issuances.Add(issuance);
                if (adjustment.cEBTAdjustmentFoodList.Count > 0)
                {
                    card.cEBTAdjustmentTransactionList.Add(adjustment);
                }
            }

            if (!forTransfer)
            {
                this.MarkIssued();
            }

            this._card.WriteDone(card, written.Keys, forTransfer);
            issuances.ForEach(issuance => issuance.ReadCardContentsXML = this._session.CardContentsXml(card));
        }

        /// <summary>
        /// Has the EBT host hold the items to issue for the unit's card, to be loaded when the
        /// card is next used: one remote issuance, sent and available, with what each period's
        /// balance gains (what a write would put on the card). The selected issuances are then
        /// issued and the unselected ones deleted, and the family is saved; the card is not written.
        /// </summary>
        public void IssueRemoteBenefits(string issueOverrideReason, string reissueOverrideReason)
        {
            cEBTCard card = this.MostRecentActiveCard;
            cEBTRemoteIssuance remote = new cEBTRemoteIssuance
            {
                ID = Guid.NewGuid(), IssueDt = DateTimeOffset.Now, SentAvailableDt = DateTimeOffset.Now, StatusCd = "AVAL", InsertStfpID = this.CurrentStfpID,
                EBTIssueTypeCd = this._session.NewIssuances.Any(item => item.EBTIssueTypeCd == "REIS") ? "REIS" : "ISSU",
                ProrationOverrideCd = string.IsNullOrWhiteSpace(reissueOverrideReason) ? issueOverrideReason : reissueOverrideReason
            };
            foreach (KeyValuePair<IssuanceDates, ClientList<IssuanceItem>> period in this._session.ItemsToIssue)
            {
                ClientList<IssuanceItem> onCard = this._session.CardBalance(card, period.Key);
                foreach (IssuanceItem item in period.Value)
                {
                    decimal gain = item.NewQuantity - EBTSession.Quantity(onCard, item);
                    if (gain != 0)
                    {
                        remote.cEBTRemoteIssuedFoodList.Add(new cEBTRemoteIssuedFood
                        {
                            ID = Guid.NewGuid(), PCon_ID = this._session.ContainerOf(item), RecordTypeCd = "RMAV", Quantity = gain,
                            DirectShipIn = this._session.IsDirectShip(period.Key, item), Ctg = item.Category, SubCtg = item.SubCategory, FirstUseDt = period.Key.FirstDate, LastUseDt = period.Key.LastDate
                        });
                    }
                }
            }
            card.cEBTRemoteIssuanceList.Add(remote);
            this.MarkIssued();
            this._session.SaveFamily();
        }

        /// <summary>
        /// The latest issuance of the unit's card (its hot card when it has no other) holding
        /// food of the period starting on the date, remote ones skipped when asked.
        /// </summary>
        public cEBTIssuance LatestIssuance(DateTime firstDate, bool skipREMO)
        {
            cEBTCard card = this.MostRecentActiveCard ?? this.MostRecentHotCard;
            return card == null ? null : card.cEBTIssuanceList
                .Where(issuance => (!skipREMO || issuance.EBTIssueTypeCd != "REMO") && issuance.cEBTIssuedFoodList.Any(food => food.FirstUseDt.Date == firstDate.Date))
                .OrderByDescending(issuance => issuance.IssueDt).FirstOrDefault();
        }

        /// <summary>
        /// Marks the selected issuances issued (no longer new or waiting) and moves the
        /// unselected ones of the unit to its deleted issuances.
        /// </summary>
        private void MarkIssued()
        {
            foreach (cParticipantEBTIssuance issued in this._session.NewIssuances)
            {
                issued.isNew = false;
                issued.CreateDt = DateTimeOffset.Now;
                this._session.BenefitsToIssue.Remove(issued);
            }
            foreach (cParticipant part in this._session.UnitParticipants)
            {
                part.cParticipantEBTIssuanceDeletedList.AddRange(part.cParticipantEBTIssuanceList.FindAll(this._session.DeletedIssuances.Contains));
                part.cParticipantEBTIssuanceList.RemoveAll(this._session.DeletedIssuances.Contains);
            }
        }

        #endregion
    }
}
