using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// One issuance period covered by an issuance.
    /// </summary>
    [Serializable]
    public class cEBTUniqueIssuance : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// First day of use of the period.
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

        #endregion
    }
}
