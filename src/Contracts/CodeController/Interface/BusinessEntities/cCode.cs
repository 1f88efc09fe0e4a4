namespace TALMEBEX.CodeController.Interface.BusinessEntities
{
    /// <summary>
    /// One code of a code list: the assigned code, its status and its description.
    /// </summary>
    public class cCode
    {
        #region Properties

        /// <summary>
        /// The code itself, as stored on the records that use it.
        /// </summary>
        public string AssignedCd { get; set; }

        /// <summary>
        /// "A" for an active code; any other value for an inactive one.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// The description shown for the code.
        /// </summary>
        public string LongDc { get; set; }

        #endregion
    }
}
