using System;
using System.Collections.Generic;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.SignatureCaptureController.Interface.BusinessEntities
{
    /// <summary>
    /// What the signature pad is asked to show and who may sign.
    /// </summary>
    public class SignatureRequest
    {
        #region Properties

        /// <summary>
        /// True to capture inside the calling screen; false for the pad's own dialog.
        /// </summary>
        public bool IsEmbeddedControl { get; set; }

        /// <summary>
        /// Text shown on the pad above the signature.
        /// </summary>
        public string SignaturePadText { get; set; }

        /// <summary>
        /// The signer types offered, in order (e.g. "", the head-of-household label, "Proxy").
        /// </summary>
        public ClientList<string> PersonType { get; set; }

        /// <summary>
        /// Text put into the pad's prompt (e.g. the benefits being issued).
        /// </summary>
        public string Variable { get; set; }

        /// <summary>
        /// The people who may sign: family member ID to display name.
        /// </summary>
        public Dictionary<Guid, string> Signees { get; set; }

        /// <summary>
        /// Language of the prompt (e.g. "ENGL").
        /// </summary>
        public string LanguageCd { get; set; }

        /// <summary>
        /// What is signed for (e.g. "FI  " for food benefits).
        /// </summary>
        public string SignatureType { get; set; }

        #endregion
    }
}
