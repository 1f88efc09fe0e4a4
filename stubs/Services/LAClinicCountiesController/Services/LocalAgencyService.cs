// Stand-in for the local agency service: clinic names from the data file.
using System;
using TALMEBEX.LAClinicCountiesController.Interface.Services;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.LAClinicCountiesController.Services
{
    /// <summary>
    /// Names clinics with their local agency.
    /// </summary>
    public class LocalAgencyService : ILocalAgencyService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public LocalAgencyService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The clinic's "local agency number-clinic number name" text, or an empty text.
        /// </summary>
        public string GetClinicIDLAIDClinicName(Guid clinicId)
        {
            ClinicName clinic = this._data.Clinics.Find(item => item.ID == clinicId);
            return clinic == null ? string.Empty : clinic.Text;
        }

        #endregion
    }
}
