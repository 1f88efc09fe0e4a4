// Stand-in for the user service: staff from the data file.
using System;
using TALMEBEX.Services.Stubs;
using TALMEBEX.UserController.Interface.BusinessEntities;
using TALMEBEX.UserController.Interface.Services;

namespace TALMEBEX.UserController.Services
{
    /// <summary>
    /// Finds staff people in the data file.
    /// </summary>
    public class UserService : IUserService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public UserService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The staff person with the ID, or null.
        /// </summary>
        public cStaffPerson GetUserNameByStaffPersonID(Guid stfpId)
        {
            return this._data.Staff.Find(staff => staff.ID == stfpId);
        }

        #endregion
    }
}
