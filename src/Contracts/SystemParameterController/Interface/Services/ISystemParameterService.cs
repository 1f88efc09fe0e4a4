using TALMEBEX.SystemParameterController.Interface.BusinessEntities;

namespace TALMEBEX.SystemParameterController.Interface.Services
{
    /// <summary>
    /// Gives the system parameters.
    /// </summary>
    public interface ISystemParameterService
    {
        /// <summary>
        /// Returns the parameter with the given name, or null when there is none.
        /// </summary>
        cSystemParameter GetSystemParameter(string name);
    }
}
