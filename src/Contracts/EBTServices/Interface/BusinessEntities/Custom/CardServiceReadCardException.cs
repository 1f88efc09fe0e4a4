using System;

namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// Raised by the card service when a card could not be read.
    /// </summary>
    [Serializable]
    public class CardServiceReadCardException : Exception
    {
        #region Constructors

        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public CardServiceReadCardException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
