using System;
using TALMEBEX.UserController.Interface.BusinessEntities;

namespace TALMEBEX.UserController.Interface.Services
{
    /// <summary>
    /// Gives the application's users.
    /// </summary>
    public interface IUserService
    {
        /// <summary>
        /// Returns the staff person with the given ID.
        /// </summary>
        cStaffPerson GetUserNameByStaffPersonID(Guid stfpId);
    }
}
