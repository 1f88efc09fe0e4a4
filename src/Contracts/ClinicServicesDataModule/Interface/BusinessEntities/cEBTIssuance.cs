using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// An issuance written to an EBT card, with its foods.
    /// </summary>
    [Serializable]
    public class cEBTIssuance : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cEBTIssuance()
        {
            this.cEBTIssuedFoodList = new ClientList<cEBTIssuedFood>();
            this.cEBTUniqueIssuanceList = new ClientList<cEBTUniqueIssuance>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the card.
        /// </summary>
        public Guid EBTC_ID { get; set; }

        /// <summary>
        /// When the issuance was made.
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
        /// Issue type: "ISSU", "REIS", "RELO", "TRAN", "REMO"...
        /// </summary>
        public string EBTIssueTypeCd { get; set; }

        /// <summary>
        /// True when it was loaded from a remote (offline) issuance.
        /// </summary>
        public bool OfflineLoadIn { get; set; }

        /// <summary>
        /// Reason the card was mailed, if it was.
        /// </summary>
        public string EBTMailedReasonCd { get; set; }

        /// <summary>
        /// Reason proration was overridden, if it was.
        /// </summary>
        public string ProrationOverrideCd { get; set; }

        /// <summary>
        /// Staff person who made it.
        /// </summary>
        public Guid InsertStfpID { get; set; }

        /// <summary>
        /// Card contents read before writing, as XML.
        /// </summary>
        public string ReadCardContentsXML { get; set; }

        /// <summary>
        /// Foods issued.
        /// </summary>
        public ClientList<cEBTIssuedFood> cEBTIssuedFoodList { get; set; }

        /// <summary>
        /// Periods the issuance covers.
        /// </summary>
        public ClientList<cEBTUniqueIssuance> cEBTUniqueIssuanceList { get; set; }

        /// <summary>
        /// Date the issuance was made.
        /// </summary>
        [XmlIgnore]
        public DateTime IssueDtDate
        {
            get { return this.IssueDt.Date; }
        }

        #endregion
    }
}
