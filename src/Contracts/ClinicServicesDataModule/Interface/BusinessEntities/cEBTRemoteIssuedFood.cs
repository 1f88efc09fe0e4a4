using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food of a remote issuance: an available balance ("RMAV") or an adjustment ("ADJU").
    /// </summary>
    [Serializable]
    public class cEBTRemoteIssuedFood : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the product container (food).
        /// </summary>
        public Guid? PCon_ID { get; set; }

        /// <summary>
        /// Record type: "RMAV" (available) or "ADJU" (adjustment).
        /// </summary>
        public string RecordTypeCd { get; set; }

        /// <summary>
        /// Quantity.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// True for a direct-ship food.
        /// </summary>
        public bool DirectShipIn { get; set; }

        /// <summary>
        /// Food category number.
        /// </summary>
        public int Ctg { get; set; }

        /// <summary>
        /// Food subcategory number.
        /// </summary>
        public int SubCtg { get; set; }

        /// <summary>
        /// First day of use.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset FirstUseDt { get; set; }

        /// <summary>
        /// FirstUseDt as XML text (for the data file).
        /// </summary>
        [XmlElement("FirstUseDt")]
        public string FirstUseDtText
        {
            get { return XmlDate.ToText(this.FirstUseDt); }
            set { this.FirstUseDt = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// Last day of use.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset LastUseDt { get; set; }

        /// <summary>
        /// LastUseDt as XML text (for the data file).
        /// </summary>
        [XmlElement("LastUseDt")]
        public string LastUseDtText
        {
            get { return XmlDate.ToText(this.LastUseDt); }
            set { this.LastUseDt = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// Date of the first day of use.
        /// </summary>
        [XmlIgnore]
        public DateTime FirstUseDtDate
        {
            get { return this.FirstUseDt.Date; }
        }

        #endregion
    }
}
