namespace TALMEBEX.ErrorMessageController.Interface.BusinessEntities
{
    /// <summary>
    /// A numbered message shown to the user; its text may hold string.Format placeholders.
    /// </summary>
    public class cErrorMessage
    {
        #region Properties

        /// <summary>
        /// The message number.
        /// </summary>
        public int PublicErrorCd { get; set; }

        /// <summary>
        /// The message text; callers fill its {0}, {1}... placeholders.
        /// </summary>
        public string PublicErrorDc { get; set; }

        #endregion
    }
}
