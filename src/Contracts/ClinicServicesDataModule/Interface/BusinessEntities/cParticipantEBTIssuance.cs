using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A participant's EBT issuance (food package for a period), new until written to the card.
    /// </summary>
    [Serializable]
    public class cParticipantEBTIssuance : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cParticipantEBTIssuance()
        {
            this.FoodItems = new ClientList<FIFoodQty>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the participant.
        /// </summary>
        public Guid Part_ID { get; set; }

        /// <summary>
        /// Issue type: "ISSU" (issue), "REIS" (reissue), "RELO" (reload), "REMO" (remote)...
        /// </summary>
        public string EBTIssueTypeCd { get; set; }

        /// <summary>
        /// Proration applied ("F" for full).
        /// </summary>
        public string ProrationCd { get; set; }

        /// <summary>
        /// Description of the food package.
        /// </summary>
        public string FoodPackageDc { get; set; }

        /// <summary>
        /// True when the package exceeds a food rule maximum, so it cannot be issued.
        /// </summary>
        public bool FoodRuleAmtExceeded { get; set; }

        /// <summary>
        /// First day of use.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? FirstUseDt { get; set; }

        /// <summary>
        /// FirstUseDt as XML text (for the data file).
        /// </summary>
        [XmlElement("FirstUseDt")]
        public string FirstUseDtText
        {
            get { return XmlDate.ToText(this.FirstUseDt); }
            set { this.FirstUseDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// Last day of use.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? LastUseDt { get; set; }

        /// <summary>
        /// LastUseDt as XML text (for the data file).
        /// </summary>
        [XmlElement("LastUseDt")]
        public string LastUseDtText
        {
            get { return XmlDate.ToText(this.LastUseDt); }
            set { this.LastUseDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// When the issuance was saved.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? CreateDt { get; set; }

        /// <summary>
        /// CreateDt as XML text (for the data file).
        /// </summary>
        [XmlElement("CreateDt")]
        public string CreateDtText
        {
            get { return XmlDate.ToText(this.CreateDt); }
            set { this.CreateDt = XmlDate.Parse(value); }
        }

        /// <summary>
        /// Foods and quantities of the package.
        /// </summary>
        public ClientList<FIFoodQty> FoodItems { get; set; }

        /// <summary>
        /// Date of the first day of use, or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? FirstUseDtDate
        {
            get { return this.FirstUseDt.HasValue ? this.FirstUseDt.Value.Date : (DateTime?)null; }
        }

        /// <summary>
        /// Date of the last day of use, or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? LastUseDtDate
        {
            get { return this.LastUseDt.HasValue ? this.LastUseDt.Value.Date : (DateTime?)null; }
        }

        /// <summary>
        /// Text shown in the benefits tree: use dates, package and marks for a new issuance or an
        /// exceeded food rule, e.g. "03/01/2024 - 03/31/2024 Infant Formula (New)".
        /// </summary>
        [XmlIgnore]
        public string TreeViewDescription
        {
            get
            {
                string text = (this.FirstUseDtDate.HasValue ? this.FirstUseDtDate.Value.ToShortDateString() : string.Empty) + " - " +
                    (this.LastUseDtDate.HasValue ? this.LastUseDtDate.Value.ToShortDateString() : string.Empty) + " " + this.FoodPackageDc;
                if (this.isNew)
                {
                    text += " (New)";
                }

                if (this.FoodRuleAmtExceeded)
                {
                    text += " (Food rule amount exceeded)";
                }

                return text.Trim();
            }
        }

        #endregion
    }
}
