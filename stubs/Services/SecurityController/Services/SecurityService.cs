// Stand-in for the permissions server: the signed-in user's permissions from the data file.
using System;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.SecurityController.Interface.Services;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.SecurityController.Services
{
    /// <summary>
    /// Gives the signed-in user's access to a unit (a screen or a control) by its name.
    /// </summary>
    public class SecurityService : ISecurityService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public SecurityService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The access the data file grants for the unit; a unit it does not name gets no access.
        /// </summary>
        public IUnitAccess GetUnitPermission(string applicationCd, string unitNm, Guid? laId = null, Guid? clinicId = null)
        {
            UnitAccess access = this._data.Permissions.Find(unit => unit.UnitName == unitNm);
            return access ?? new UnitAccess { UnitName = unitNm };
        }

        #endregion
    }
}
