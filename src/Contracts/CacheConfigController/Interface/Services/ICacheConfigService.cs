namespace TALMEBEX.CacheConfigController.Interface.Services
{
    /// <summary>
    /// Tells whether the cached reference data is loaded.
    /// </summary>
    public interface ICacheConfigService
    {
        /// <summary>
        /// True when the cached data of group dataGroup (1 = food) is available.
        /// </summary>
        bool IsDataAvailable(short dataGroup);
    }
}
