using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A transaction on an EBT card (set-up, hot card, replacement, PIN change ...).
    /// </summary>
    [Serializable]
    public class cEBTCardTransaction : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// When it happened.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? TransactionDt { get; set; }

        /// <summary>
        /// TransactionDt as XML text (for the data file).
        /// </summary>
        [XmlElement("TransactionDt")]
        public string TransactionDtText
        {
            get { return XmlDate.ToText(this.TransactionDt); }
            set { this.TransactionDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// Type: "SETP", "HOTC", "REPL", "CPIN", "FPIN", "UNLK", "REIN"...
        /// </summary>
        public string EBTTransactionTypeCd { get; set; }

        /// <summary>
        /// Hot card reason, for a hot card transaction.
        /// </summary>
        public string HotCardReasonCd { get; set; }

        /// <summary>
        /// When the hot card takes effect.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? HotCardEffectiveDt { get; set; }

        /// <summary>
        /// HotCardEffectiveDt as XML text (for the data file).
        /// </summary>
        [XmlElement("HotCardEffectiveDt")]
        public string HotCardEffectiveDtText
        {
            get { return XmlDate.ToText(this.HotCardEffectiveDt); }
            set { this.HotCardEffectiveDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// Staff person who made it.
        /// </summary>
        public Guid InsertStfpID { get; set; }

        /// <summary>
        /// Date it happened, or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? TransactionDtDate
        {
            get { return this.TransactionDt.HasValue ? this.TransactionDt.Value.Date : (DateTime?)null; }
        }

        #endregion
    }
}
