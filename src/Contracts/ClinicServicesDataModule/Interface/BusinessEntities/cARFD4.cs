using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A purchase made with the card at a vendor (ARF D4 record).
    /// </summary>
    [Serializable]
    public class cARFD4 : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cARFD4()
        {
            this.cARFE2List = new ClientList<cARFE2>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Record ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// When the purchase was made (vendor's local time).
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset LocalTxnDtTime { get; set; }

        /// <summary>
        /// LocalTxnDtTime as XML text (for the data file).
        /// </summary>
        [XmlElement("LocalTxnDtTime")]
        public string LocalTxnDtTimeText
        {
            get { return XmlDate.ToText(this.LocalTxnDtTime); }
            set { this.LocalTxnDtTime = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// Trace number.
        /// </summary>
        public long? TraceNr { get; set; }

        /// <summary>
        /// Vendor name as shown.
        /// </summary>
        public string DisplayVendorName { get; set; }

        /// <summary>
        /// Amount paid.
        /// </summary>
        public decimal? PaidAmt { get; set; }

        /// <summary>
        /// Foods purchased.
        /// </summary>
        public ClientList<cARFE2> cARFE2List { get; set; }

        #endregion
    }
}
