using System;
using System.Linq;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// An economic unit (income family) of the benefit family, with its EBT cards.
    /// </summary>
    [Serializable]
    public class cIncomeFamily : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cIncomeFamily()
        {
            this.cEBTCardList = new ClientList<cEBTCard>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Economic unit ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Economic unit number.
        /// </summary>
        public long EconomicUnitNr { get; set; }

        /// <summary>
        /// Description (name) of the unit.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// When the unit ended; null while active.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? EndDt { get; set; }

        /// <summary>
        /// EndDt as XML text (for the data file).
        /// </summary>
        [XmlElement("EndDt")]
        public string EndDtText
        {
            get { return XmlDate.ToText(this.EndDt); }
            set { this.EndDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// EBT cards of the unit.
        /// </summary>
        public ClientList<cEBTCard> cEBTCardList { get; set; }

        /// <summary>
        /// "Active", or "Inactive" once the end date has come.
        /// </summary>
        [XmlIgnore]
        public string StatusDescription
        {
            get { return this.EndDt.HasValue && this.EndDt.Value <= DateTimeOffset.Now ? "Inactive" : "Active"; }
        }

        /// <summary>
        /// Description, number and status, e.g. "Lopez - 1024 (Active)".
        /// </summary>
        [XmlIgnore]
        public string DescriptionNumberAndStatus
        {
            get { return this.Description + " - " + this.EconomicUnitNr + " (" + this.StatusDescription + ")"; }
        }

        /// <summary>
        /// The card given out most recently (the one in use, even if its hot card date has come),
        /// or null.
        /// </summary>
        [XmlIgnore]
        public cEBTCard CurrentActiveCard
        {
            get { return this.cEBTCardList.OrderByDescending(card => card.IssueDt).FirstOrDefault(); }
        }

        /// <summary>
        /// The hot card with the latest hot card date, or null.
        /// </summary>
        [XmlIgnore]
        public cEBTCard CurrentHotCard
        {
            get { return this.SortedHotCardList.FirstOrDefault(); }
        }

        /// <summary>
        /// The active card, else the hot card, else null.
        /// </summary>
        [XmlIgnore]
        public cEBTCard CurrentEBTCard
        {
            get { return this.CurrentActiveCard ?? this.CurrentHotCard; }
        }

        /// <summary>
        /// Hot cards, latest hot card date first.
        /// </summary>
        [XmlIgnore]
        public ClientList<cEBTCard> SortedHotCardList
        {
            get { return new ClientList<cEBTCard>(this.cEBTCardList.Where(card => card.IsAHotCard).OrderByDescending(card => card.HotCardDt.Value)); }
        }

        #endregion
    }
}
