// Stand-in for the reference data cache: tells whether the data file holds a data group.
using TALMEBEX.CacheConfigController.Interface.Services;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.CacheConfigController.Services
{
    /// <summary>
    /// Tells whether a group of reference data has been loaded.
    /// </summary>
    public class CacheConfigService : ICacheConfigService
    {
        #region Constants

        private const short FoodDataGroup = 1;

        #endregion

        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public CacheConfigService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Group 1, the food rules, is available when the data file holds food categories; the
        /// data file holds no other group.
        /// </summary>
        public bool IsDataAvailable(short dataGroup)
        {
            return dataGroup == FoodDataGroup && this._data.FoodCategories != null && this._data.FoodCategories.Count > 0;
        }

        #endregion
    }
}
