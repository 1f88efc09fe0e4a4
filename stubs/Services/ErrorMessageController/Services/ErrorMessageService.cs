// Stand-in for the message table service: messages from the data file.
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.ErrorMessageController.Interface.Services;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.ErrorMessageController.Services
{
    /// <summary>
    /// Gives messages by number.
    /// </summary>
    public class ErrorMessageService : IErrorMessageService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public ErrorMessageService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A copy of the message (callers format its text in place), or null for an unknown number.
        /// </summary>
        public cErrorMessage GetErrorMessage(int errorNr)
        {
            cErrorMessage stored = this._data.ErrorMessages.Find(message => message.PublicErrorCd == errorNr);
            return stored == null ? null : new cErrorMessage { PublicErrorCd = stored.PublicErrorCd, PublicErrorDc = stored.PublicErrorDc };
        }

        #endregion
    }
}
