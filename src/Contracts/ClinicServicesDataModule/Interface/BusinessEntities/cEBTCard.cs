using System;
using System.Linq;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// An EBT card of an economic unit, with its issuances, remote issuances, transactions, purchases and adjustments.
    /// </summary>
    [Serializable]
    public class cEBTCard : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cEBTCard()
        {
            this.cEBTIssuanceList = new ClientList<cEBTIssuance>();
            this.cEBTRemoteIssuanceList = new ClientList<cEBTRemoteIssuance>();
            this.cEBTCardTransactionList = new ClientList<cEBTCardTransaction>();
            this.cARFD4List = new ClientList<cARFD4>();
            this.cEBTAdjustmentTransactionList = new ClientList<cEBTAdjustmentTransaction>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Card ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the economic unit.
        /// </summary>
        public Guid IncF_ID { get; set; }

        /// <summary>
        /// Card number (PAN).
        /// </summary>
        public string CardNr { get; set; }

        /// <summary>
        /// When the card was given out.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset IssueDt { get; set; }

        /// <summary>
        /// IssueDt as XML text (for the data file).
        /// </summary>
        [XmlElement("IssueDt")]
        public string IssueDtText
        {
            get { return XmlDate.ToText(this.IssueDt); }
            set { this.IssueDt = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// When the card is (or was) hot-carded, if it is.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? HotCardDt { get; set; }

        /// <summary>
        /// HotCardDt as XML text (for the data file).
        /// </summary>
        [XmlElement("HotCardDt")]
        public string HotCardDtText
        {
            get { return XmlDate.ToText(this.HotCardDt); }
            set { this.HotCardDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// True when the card replaces an earlier card.
        /// </summary>
        public bool ReplacementIn { get; set; }

        /// <summary>
        /// Issuances written to the card.
        /// </summary>
        public ClientList<cEBTIssuance> cEBTIssuanceList { get; set; }

        /// <summary>
        /// Remote issuances for the card.
        /// </summary>
        public ClientList<cEBTRemoteIssuance> cEBTRemoteIssuanceList { get; set; }

        /// <summary>
        /// Card transactions.
        /// </summary>
        public ClientList<cEBTCardTransaction> cEBTCardTransactionList { get; set; }

        /// <summary>
        /// Purchases made with the card.
        /// </summary>
        public ClientList<cARFD4> cARFD4List { get; set; }

        /// <summary>
        /// Balance adjustments.
        /// </summary>
        public ClientList<cEBTAdjustmentTransaction> cEBTAdjustmentTransactionList { get; set; }

        /// <summary>
        /// Card number as shown: a number of 16 or more digits as two groups of eight
        /// ("12345678-12345678"), a shorter one as is.
        /// </summary>
        [XmlIgnore]
        public string DisplayCardNr
        {
            get
            {
                string number = this.CardNr;
                return number != null && number.Length >= 16 ? number.Substring(0, 8) + "-" + number.Substring(8, 8) : number;
            }
        }

        /// <summary>
        /// True when the card has a hot card date (now or to come).
        /// </summary>
        [XmlIgnore]
        public bool IsAHotCard
        {
            get { return this.HotCardDt.HasValue; }
        }

        /// <summary>
        /// True when the card's hot card date has come.
        /// </summary>
        [XmlIgnore]
        public bool IsACurrentHotCard
        {
            get { return this.HotCardDt.HasValue && this.HotCardDt.Value <= DateTimeOffset.Now; }
        }

        /// <summary>
        /// True while the card can be used: not hot-carded, or its hot card date still to come.
        /// </summary>
        [XmlIgnore]
        public bool IsAnActiveCard
        {
            get { return !this.IsACurrentHotCard; }
        }

        /// <summary>
        /// True when the card replaces an earlier card.
        /// </summary>
        [XmlIgnore]
        public bool IsAReplacementCard
        {
            get { return this.ReplacementIn; }
        }

        /// <summary>
        /// Local time the card is (or was) hot-carded, or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? HotCardedDate
        {
            get { return this.HotCardDt.HasValue ? this.HotCardDt.Value.LocalDateTime : (DateTime?)null; }
        }

        /// <summary>
        /// The date of the card's earliest transaction (issuance or card event), or null when it
        /// has none; the audit trail orders a unit's cards by it.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? EarliestTransDate
        {
            get
            {
                return this.cEBTIssuanceList.Select(issuance => (DateTimeOffset?)issuance.IssueDt)
                    .Concat(this.cEBTCardTransactionList.Select(transaction => transaction.TransactionDt))
                    .Where(date => date.HasValue)
                    .Min();
            }
        }

        #endregion
    }
}
