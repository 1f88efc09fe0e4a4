// Stand-in for the EBT distribution service: keeps the issuances selected and unselected and works out the items and balance to issue.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// Selects and unselects issuances for writing, works out what each period will hold, and
    /// raises IssuanceChanged for each change.
    /// </summary>
    public class DistributionPurchaseEBTService : IDistributionPurchaseEBTService
    {
        #region Fields

        private readonly EBTSession _session;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the session.
        /// </summary>
        public DistributionPurchaseEBTService(EBTSession session)
        {
            this._session = session;
        }

        #endregion

        #region Events

        /// <summary>An issuance was selected (true) or unselected (false).</summary>
        [EventPublication("IssuanceChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<cParticipantEBTIssuance, bool>> IssuanceChanged;

        #endregion

        #region Properties

        /// <summary>Issuances selected to be written.</summary>
        public ClientList<cParticipantEBTIssuance> NewIssuances
        {
            get { return this._session.NewIssuances; }
        }

        /// <summary>Issuances unselected (to be removed).</summary>
        public ClientList<cParticipantEBTIssuance> DeletedIssuances
        {
            get { return this._session.DeletedIssuances; }
        }

        /// <summary>Items to issue, by period.</summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue
        {
            get { return this._session.ItemsToIssue; }
        }

        /// <summary>Balance to issue of the economic unit, by period.</summary>
        public Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> EUBalanceToIssueItems
        {
            get { return this._session.EUBalanceToIssueItems; }
        }

        /// <summary>True when System.DirectShipFoodItems is yes.</summary>
        public bool AllowDirectShip
        {
            get { return this._session.IsYes("System.DirectShipFoodItems"); }
        }

        #endregion

        #region Methods

        /// <summary>Clears the selections and the items worked out from them.</summary>
        public void Reset()
        {
            this.ClearNewAndDeletedIssuances();
        }

        /// <summary>Selects the issuance (an unselected one is selected again).</summary>
        public void AddToNewIssuances(cParticipantEBTIssuance issuance)
        {
            if (!this.DeletedIssuances.Remove(issuance) && !this.NewIssuances.Contains(issuance))
            {
                this.NewIssuances.Add(issuance);
            }
            this.Changed(issuance, true);
        }

        /// <summary>Unselects the issuance (a selected new one is simply dropped).</summary>
        public void AddToDeletedIssuances(cParticipantEBTIssuance issuance)
        {
            if (!this.NewIssuances.Remove(issuance) && !this.DeletedIssuances.Contains(issuance))
            {
                this.DeletedIssuances.Add(issuance);
            }
            this.Changed(issuance, false);
        }

        /// <summary>Clears the selected and unselected issuances.</summary>
        public void ClearNewAndDeletedIssuances()
        {
            this.NewIssuances.Clear();
            this.DeletedIssuances.Clear();
            this._session.Refresh();
        }

        /// <summary>One alert per food whose quantity to be issued is above its balance to issue.</summary>
        public void ValidateItemsToIssue(ref ClientList<Alert> alerts)
        {
            foreach (ClientList<EUBalanceToIssueItem> items in this.EUBalanceToIssueItems.Values)
            {
                foreach (EUBalanceToIssueItem item in items.FindAll(candidate => candidate.QuantityToBeIssued > candidate.B2IQuantity))
                {
                    alerts = alerts ?? new ClientList<Alert>();
                    alerts.Add(new Alert { Title = item.FoodDescriptionShort, Alert = string.Format("{0}: {1:0.##} {2} is more than the balance to issue ({3:0.##}).", item.FoodDescription, item.QuantityToBeIssued, item.UOM, item.B2IQuantity) });
                }
            }
        }

        private void Changed(cParticipantEBTIssuance issuance, bool added)
        {
            this._session.Refresh();
            this.IssuanceChanged?.Invoke(this, new EventArgs<cParticipantEBTIssuance, bool>(issuance, added));
        }

        #endregion
    }
}
