using TALMEBEX.HotCardReasonsController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.HotCardReasonsController.Interface.Services
{
    /// <summary>
    /// Gives the hot card reasons.
    /// </summary>
    public interface IHotCardReasonService
    {
        /// <summary>
        /// Returns the hot card reasons; activeOnly limits them to active ones and refresh asks
        /// for them to be read again rather than taken from a cache.
        /// </summary>
        ClientList<cHotCardReasonReadOnly> GetHotCardReasons(bool activeOnly, bool refresh);
    }
}
