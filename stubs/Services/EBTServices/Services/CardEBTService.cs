// Stand-in for the EBT card and card reader: reads and writes the card of the data file and raises what the card answers.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// The card in the reader: the items to issue to it and the items read from it. It answers
    /// on the event broker: AfterCardAccess after a read, CompareItemsPopUp after a write, and
    /// CardReaderTransactionSuccess and CardStatusNumber in answer to GetCardStatus.
    /// </summary>
    public class CardEBTService : ICardEBTService
    {
        #region Fields

        private readonly EBTSession _session;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the card over the session.
        /// </summary>
        public CardEBTService(EBTSession session)
        {
            this._session = session;
        }

        #endregion

        #region Events

        /// <summary>The card was accessed: kind, success, and "A" for an automatic (host) read.</summary>
        [EventPublication("AfterCardAccess", PublicationScope.Global)]
        public event EventHandler<EventArgs<CardAccess, bool, string>> AfterCardAccess;

        /// <summary>The card was written and read back: true for a transfer.</summary>
        [EventPublication("CompareItemsPopUp", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> CompareItemsPopUp;

        /// <summary>Whether the reader answered a status request.</summary>
        [EventPublication("CardReaderTransactionSuccess", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> CardReaderTransactionSuccess;

        /// <summary>The status number the card reports.</summary>
        [EventPublication("CardStatusNumber", PublicationScope.Global)]
        public event EventHandler<EventArgs<int>> CardStatusNumber;

        #endregion

        #region Properties

        /// <summary>Items to issue to the card, by period.</summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue
        {
            get { return this._session.ItemsToIssue; }
        }

        /// <summary>Items read from the card, by period.</summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsOnCard
        {
            get { return this._session.ItemsOnCard; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the card's periods not yet over and raises AfterCardAccess; true when it was
        /// read, false with no card, CardServiceReadCardException when the card cannot be read.
        /// </summary>
        public bool Read(cEBTCard card, bool automatic)
        {
            bool read = card != null && this._session.Host.CardReadSucceeds;
            if (read)
            {
                this._session.ReadBack(card, this._session.CardPeriods(card).FindAll(period => period.LastDate >= DateTime.Today));
            }
            this.AfterCardAccess?.Invoke(this, new EventArgs<CardAccess, bool, string>(CardAccess.Read, read, automatic ? "A" : string.Empty));
            if (card != null && !read)
            {
                throw new CardServiceReadCardException("The card could not be read.");
            }
            return read;
        }

        /// <summary>
        /// Reads the written periods back from the card and raises CompareItemsPopUp.
        /// </summary>
        public void WriteDone(cEBTCard card, IEnumerable<IssuanceDates> periods, bool forTransfer)
        {
            this._session.ReadBack(card, periods);
            this.CompareItemsPopUp?.Invoke(this, new EventArgs<bool>(forTransfer));
        }

        /// <summary>
        /// Answers a status request for the card number with the reader's success and the card's
        /// status number.
        /// </summary>
        [EventSubscription("GetCardStatus")]
        public void OnGetCardStatus(object sender, EventArgs<string> e)
        {
            this.CardReaderTransactionSuccess?.Invoke(this, new EventArgs<bool>(this._session.Host.CardReaderSucceeds));
            this.CardStatusNumber?.Invoke(this, new EventArgs<int>(this._session.Host.CardStatusNumber));
        }

        #endregion
    }
}
