using System;

namespace TALMEBEX.SignatureCaptureController.Interface.BusinessEntities
{
    /// <summary>
    /// What came back from the signature pad.
    /// </summary>
    public class SignatureResponse
    {
        #region Properties

        /// <summary>
        /// The captured signature image, or null when nobody signed.
        /// </summary>
        public byte[] ImageCapture { get; set; }

        /// <summary>
        /// Error text; empty when the capture worked.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The reason chosen when no signature was given.
        /// </summary>
        public string ReasonCode { get; set; }

        /// <summary>
        /// The ID of the pad prompt that was signed.
        /// </summary>
        public Guid SPP_ID { get; set; }

        /// <summary>
        /// The text that was shown on the pad.
        /// </summary>
        public string SignaturePadText { get; set; }

        /// <summary>
        /// The proof of identity code chosen.
        /// </summary>
        public string ProofOfId { get; set; }

        /// <summary>
        /// The family member who signed; Guid.Empty when none was chosen.
        /// </summary>
        public Guid FMemId { get; set; }

        #endregion
    }
}
