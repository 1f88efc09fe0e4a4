using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.LoginController.Interface.Services
{
    /// <summary>
    /// Tells who is signed in and in which session.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Returns the ID of the current session.
        /// </summary>
        Guid GetSessionID();

        /// <summary>
        /// Returns the staff person ID of the signed-in user.
        /// </summary>
        Guid GetStfpID();

        /// <summary>
        /// Returns the user ID (login name) of the signed-in user.
        /// </summary>
        string GetUserID();

        /// <summary>
        /// Returns the user name of the staff person with the given ID.
        /// </summary>
        string GetUserName(Guid stfpId);

        /// <summary>
        /// Returns the signed-in user's application settings (clinic, local agency, connection).
        /// </summary>
        cUserApplicationSettings GetUserApplicationSetting();
    }
}
