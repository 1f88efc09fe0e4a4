using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A balance adjustment of an EBT card (credit/debit "CRDB", balance to issue "B2I", correction ...).
    /// </summary>
    [Serializable]
    public class cEBTAdjustmentTransaction : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cEBTAdjustmentTransaction()
        {
            this.cEBTAdjustmentFoodList = new ClientList<cEBTAdjustmentFood>();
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
        /// When it was made.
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
        /// Type: "CRDB", "B2I", ...
        /// </summary>
        public string TransTypeCd { get; set; }

        /// <summary>
        /// Reason of a manual adjustment.
        /// </summary>
        public string ManAdjReasonCd { get; set; }

        /// <summary>
        /// User of the EBT host who made it (set for host corrections).
        /// </summary>
        public string InitiatingUserID { get; set; }

        /// <summary>
        /// Workstation of the EBT host user.
        /// </summary>
        public string WorkstationID { get; set; }

        /// <summary>
        /// Staff person who made it.
        /// </summary>
        public Guid InsertStfpID { get; set; }

        /// <summary>
        /// Card contents read, as XML.
        /// </summary>
        public string ReadCardContentsXML { get; set; }

        /// <summary>
        /// Foods adjusted.
        /// </summary>
        public ClientList<cEBTAdjustmentFood> cEBTAdjustmentFoodList { get; set; }

        #endregion
    }
}
