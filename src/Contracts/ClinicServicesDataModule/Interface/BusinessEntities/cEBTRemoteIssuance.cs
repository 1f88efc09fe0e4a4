using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A remote (offline) issuance waiting on the EBT host to be loaded onto the card.
    /// </summary>
    [Serializable]
    public class cEBTRemoteIssuance : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cEBTRemoteIssuance()
        {
            this.cEBTRemoteIssuedFoodList = new ClientList<cEBTRemoteIssuedFood>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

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
        /// Issue type ("ISSU", "REIS", "RELO", ...).
        /// </summary>
        public string EBTIssueTypeCd { get; set; }

        /// <summary>
        /// Status: "NOTS" (not sent), "AVAL" (available), "LOAD" (loaded), "CANC" (cancelled).
        /// </summary>
        public string StatusCd { get; set; }

        /// <summary>
        /// When it was sent and became available.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? SentAvailableDt { get; set; }

        /// <summary>
        /// SentAvailableDt as XML text (for the data file).
        /// </summary>
        [XmlElement("SentAvailableDt")]
        public string SentAvailableDtText
        {
            get { return XmlDate.ToText(this.SentAvailableDt); }
            set { this.SentAvailableDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// When it was cancelled.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? CancelDt { get; set; }

        /// <summary>
        /// CancelDt as XML text (for the data file).
        /// </summary>
        [XmlElement("CancelDt")]
        public string CancelDtText
        {
            get { return XmlDate.ToText(this.CancelDt); }
            set { this.CancelDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// Name of the file it was loaded from ("ONLINE" when recorded from the card).
        /// </summary>
        public string LoadFileNm { get; set; }

        /// <summary>
        /// Staff person who made it.
        /// </summary>
        public Guid InsertStfpID { get; set; }

        /// <summary>
        /// Reason proration was overridden, if it was.
        /// </summary>
        public string ProrationOverrideCd { get; set; }

        /// <summary>
        /// Foods of the issuance.
        /// </summary>
        public ClientList<cEBTRemoteIssuedFood> cEBTRemoteIssuedFoodList { get; set; }

        #endregion
    }
}
