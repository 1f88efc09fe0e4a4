using System;

namespace TALMEBEX.Services.SystemAdministration.BusinessObjects
{
    /// <summary>
    /// The service form of a captured signature of a benefit family.
    /// </summary>
    public class SignatureImage
    {
        #region Properties

        /// <summary>
        /// True for a record not saved yet.
        /// </summary>
        public bool isNew { get; set; }

        /// <summary>
        /// True for a saved record changed since it was loaded.
        /// </summary>
        public bool isChanged { get; set; }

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
        public DateTimeOffset CaptureDt { get; set; }

        /// <summary>
        /// The pad prompt that was signed.
        /// </summary>
        public Guid SPP_ID { get; set; }

        /// <summary>
        /// The text shown on the pad.
        /// </summary>
        public string UserText { get; set; }

        /// <summary>
        /// Why there is no signature, when there is none.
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

        #endregion
    }
}
