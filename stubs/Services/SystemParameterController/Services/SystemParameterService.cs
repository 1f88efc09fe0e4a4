// Stand-in for the system parameter service: parameters from the data file.
using TALMEBEX.Services.Stubs;
using TALMEBEX.SystemParameterController.Interface.BusinessEntities;
using TALMEBEX.SystemParameterController.Interface.Services;

namespace TALMEBEX.SystemParameterController.Services
{
    /// <summary>
    /// Gives system parameters by name.
    /// </summary>
    public class SystemParameterService : ISystemParameterService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public SystemParameterService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The parameter with the name, or null.
        /// </summary>
        public cSystemParameter GetSystemParameter(string name)
        {
            return this._data.SystemParameters.Find(parameter => parameter.Name == name);
        }

        #endregion
    }
}
