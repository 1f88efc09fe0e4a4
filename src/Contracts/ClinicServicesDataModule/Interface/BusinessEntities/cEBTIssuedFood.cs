using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food issued to an EBT card by an issuance.
    /// </summary>
    [Serializable]
    public class cEBTIssuedFood : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the issuance.
        /// </summary>
        public Guid EBTI_ID { get; set; }

        /// <summary>
        /// ID of the product container (food).
        /// </summary>
        public Guid? PCon_ID { get; set; }

        /// <summary>
        /// Quantity issued.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// True for a direct-ship food.
        /// </summary>
        public bool DirectShipIn { get; set; }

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

        /// <summary>
        /// First day of use as saved (its clock time, offset ignored).
        /// </summary>
        [XmlIgnore]
        public DateTime FirstUseDtAsSaved
        {
            get { return this.FirstUseDt.DateTime; }
        }

        /// <summary>
        /// Last day of use as saved (its clock time, offset ignored).
        /// </summary>
        [XmlIgnore]
        public DateTime LastUseDtAsSaved
        {
            get { return this.LastUseDt.DateTime; }
        }

        #endregion
    }
}
