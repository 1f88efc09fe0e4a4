// Stand-in for the hot-card reason service: the reasons of the data file.
using TALMEBEX.HotCardReasonsController.Interface.BusinessEntities;
using TALMEBEX.HotCardReasonsController.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.HotCardReasonsController.Services
{
    /// <summary>
    /// Gives the reasons a card can be hot-carded for.
    /// </summary>
    public class HotCardReasonService : IHotCardReasonService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public HotCardReasonService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The hot-card reasons.
        /// </summary>
        public ClientList<cHotCardReasonReadOnly> GetHotCardReasons(bool activeOnly, bool refresh)
        {
            return this._data.HotCardReasons;
        }

        #endregion
    }
}
