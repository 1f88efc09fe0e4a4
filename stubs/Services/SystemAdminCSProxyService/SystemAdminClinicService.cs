// Stand-in for the system administration proxy: the module injects it and calls none of its members.
namespace TALMEBEX.SystemAdminCSProxyService
{
    /// <summary>
    /// The system administration service for clinic services.
    /// </summary>
    public class SystemAdminClinicService : ISystemAdminClinicService
    {
    }
}
