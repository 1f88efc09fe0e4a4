using System;
using System.Xml.Serialization;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities
{
    /// <summary>
    /// A signature captured for a benefit family (or the reason there is none).
    /// </summary>
    public class cSignatureImage : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// The record's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The benefit family the signature belongs to.
        /// </summary>
        public Guid BFam_ID { get; set; }

        /// <summary>
        /// The signature image.
        /// </summary>
        public byte[] CapturedImage { get; set; }

        /// <summary>
        /// When the signature was captured.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset CaptureDt { get; set; }

        /// <summary>
        /// CaptureDt as XML text (for the data file).
        /// </summary>
        [XmlElement("CaptureDt")]
        public string CaptureDtText
        {
            get { return XmlDate.ToText(this.CaptureDt); }
            set { this.CaptureDt = XmlDate.Parse(value) ?? default(DateTimeOffset); }
        }

        /// <summary>
        /// The pad prompt that was signed.
        /// </summary>
        public Guid SPP_ID { get; set; }

        /// <summary>
        /// The text shown on the pad.
        /// </summary>
        public string UserText { get; set; }

        /// <summary>
        /// Why there is no signature, when there is none (e.g. "MAIL").
        /// </summary>
        public string NoSignatureReasonCd { get; set; }

        /// <summary>
        /// The signer's type (head of household, proxy...).
        /// </summary>
        public string PersonType { get; set; }

        /// <summary>
        /// The staff person who recorded the signature.
        /// </summary>
        public Guid InsertStfpId { get; set; }

        /// <summary>
        /// When the record was inserted (UTC).
        /// </summary>
        public DateTime InsertDt { get; set; }

        /// <summary>
        /// InsertDt in the machine's local time.
        /// </summary>
        public DateTime LocalInsertDt { get; set; }

        /// <summary>
        /// The proof of identity shown by the signer.
        /// </summary>
        public string ProofofIdentityCd { get; set; }

        /// <summary>
        /// The family member who signed.
        /// </summary>
        public Guid FMem_ID { get; set; }

        #endregion
    }
}
