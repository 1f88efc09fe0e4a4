using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// Formula a participant returned to the clinic.
    /// </summary>
    [Serializable]
    public class cReturnedFormula : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the product container returned.
        /// </summary>
        public Guid? PCon_ID { get; set; }

        /// <summary>
        /// Quantity returned.
        /// </summary>
        public decimal? Quantity { get; set; }

        /// <summary>
        /// When it was returned.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset ReturnDt { get; set; }

        /// <summary>
        /// ReturnDt as XML text (for the data file).
        /// </summary>
        [XmlElement("ReturnDt")]
        public string ReturnDtText
        {
            get { return XmlDate.ToText(this.ReturnDt); }
            set { this.ReturnDt = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// First day of use of the benefit period it came from.
        /// </summary>
        public DateTime FirstUseDtToUse { get; set; }

        /// <summary>
        /// Last day of use of that period.
        /// </summary>
        public DateTime LastUseDtToUse { get; set; }

        /// <summary>
        /// Staff person who recorded it.
        /// </summary>
        public Guid InsertStfpID { get; set; }

        #endregion
    }
}
