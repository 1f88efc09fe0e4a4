namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// Kind of access made to an EBT card.
    /// </summary>
    public enum CardAccess
    {
        /// <summary>The card was read.</summary>
        Read,

        /// <summary>The card was written.</summary>
        Write
    }
}
