using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food of a balance adjustment.
    /// </summary>
    [Serializable]
    public class cEBTAdjustmentFood : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the adjustment.
        /// </summary>
        public Guid EBTA_ID { get; set; }

        /// <summary>
        /// ID of the product container (food).
        /// </summary>
        public Guid? PCon_ID { get; set; }

        /// <summary>
        /// Quantity adjusted.
        /// </summary>
        public decimal? Quantity { get; set; }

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
        /// First day of use as saved (its clock time, offset ignored), or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? FirstUseDtAsSaved
        {
            get { return this.FirstUseDt.HasValue ? this.FirstUseDt.Value.DateTime : (DateTime?)null; }
        }

        /// <summary>
        /// Last day of use as saved (its clock time, offset ignored), or null.
        /// </summary>
        [XmlIgnore]
        public DateTime? LastUseDtAsSaved
        {
            get { return this.LastUseDt.HasValue ? this.LastUseDt.Value.DateTime : (DateTime?)null; }
        }

        /// <summary>
        /// Food category number, filled in by the audit trail for sorting.
        /// </summary>
        [XmlIgnore]
        public int Category { get; set; }

        /// <summary>
        /// Food subcategory number, filled in by the audit trail for sorting.
        /// </summary>
        [XmlIgnore]
        public int SubCategory { get; set; }

        #endregion
    }
}
