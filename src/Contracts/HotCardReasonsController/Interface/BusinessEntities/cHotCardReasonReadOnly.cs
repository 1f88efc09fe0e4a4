namespace TALMEBEX.HotCardReasonsController.Interface.BusinessEntities
{
    /// <summary>
    /// A reason a card was reported hot (lost, stolen, damaged...).
    /// </summary>
    public class cHotCardReasonReadOnly
    {
        #region Properties

        /// <summary>
        /// The reason code, as stored on the card transactions.
        /// </summary>
        public string HotCardReasonCd { get; set; }

        /// <summary>
        /// The reason's name.
        /// </summary>
        public string Name { get; set; }

        #endregion
    }
}
