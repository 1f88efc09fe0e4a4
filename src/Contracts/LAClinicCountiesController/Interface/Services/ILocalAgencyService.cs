using System;

namespace TALMEBEX.LAClinicCountiesController.Interface.Services
{
    /// <summary>
    /// Gives local agencies and their clinics.
    /// </summary>
    public interface ILocalAgencyService
    {
        /// <summary>
        /// Returns "LA number-clinic number clinic name" (e.g. "5-12 Main") for the clinic.
        /// </summary>
        string GetClinicIDLAIDClinicName(Guid clinicId);
    }
}
