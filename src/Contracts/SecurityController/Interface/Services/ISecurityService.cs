using System;
using TALMEBEX.Infrastructure.Interface;

namespace TALMEBEX.SecurityController.Interface.Services
{
    /// <summary>
    /// Gives the signed-in user's permissions on the application's units (screens and parts).
    /// </summary>
    public interface ISecurityService
    {
        /// <summary>
        /// Returns the user's access to unit unitNm of application applicationCd (e.g. "CS"); with
        /// a local agency and clinic, the access that holds at that site.
        /// </summary>
        IUnitAccess GetUnitPermission(string applicationCd, string unitNm, Guid? laId = null, Guid? clinicId = null);
    }
}
