// Stand-in for sign-in: answers from the signed-in user of the data file.
using System;
using TALMEBEX.LoginController.Interface.Services;
using TALMEBEX.Services.Stubs;
using TALMEBEX.UserController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.LoginController.Services
{
    /// <summary>
    /// Tells who is signed in, from the data file's signed-in user.
    /// </summary>
    public class LoginService : ILoginService
    {
        #region Methods

        /// <summary>
        /// The session ID of the signed-in user.
        /// </summary>
        public Guid GetSessionID()
        {
            return StandInData.Current.SessionID;
        }

        /// <summary>
        /// The staff person ID of the signed-in user.
        /// </summary>
        public Guid GetStfpID()
        {
            return StandInData.Current.SignedInStfpID;
        }

        /// <summary>
        /// The login name of the signed-in user.
        /// </summary>
        public string GetUserID()
        {
            return this.GetUserName(this.GetStfpID());
        }

        /// <summary>
        /// The login name of the staff person, or null for one the data file does not hold.
        /// </summary>
        public string GetUserName(Guid stfpId)
        {
            cStaffPerson person = StandInData.Current.Staff.Find(staff => staff.ID == stfpId);
            return person == null ? null : person.UserID;
        }

        /// <summary>
        /// The signed-in user's clinic and local agency.
        /// </summary>
        public cUserApplicationSettings GetUserApplicationSetting()
        {
            return StandInData.Current.UserSettings;
        }

        #endregion
    }
}
