using System;

namespace TALMEBEX.Services.SystemAdministration.BusinessObjects
{
    /// <summary>
    /// The service form of a set of signatures to save: current and deleted images of a session.
    /// </summary>
    public class SignatureCaptureDataSetEntity
    {
        #region Properties

        /// <summary>
        /// The session the set is saved in.
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The current signature images.
        /// </summary>
        public SignatureImage[] SignatureImageList { get; set; }

        /// <summary>
        /// The signature images removed.
        /// </summary>
        public SignatureImage[] SignatureImageDeletedList { get; set; }

        #endregion
    }
}
