using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;

namespace TALMEBEX.ErrorMessageController.Interface.Services
{
    /// <summary>
    /// Gives the application's messages by number.
    /// </summary>
    public interface IErrorMessageService
    {
        /// <summary>
        /// Returns message errorNr as a new object on each call, since callers format its text in
        /// place.
        /// </summary>
        cErrorMessage GetErrorMessage(int errorNr);
    }
}
