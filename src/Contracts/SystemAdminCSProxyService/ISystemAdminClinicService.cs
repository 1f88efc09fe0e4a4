namespace TALMEBEX.SystemAdminCSProxyService
{
    /// <summary>
    /// The system administration service for clinic services; the module only takes it as a
    /// dependency.
    /// </summary>
    public interface ISystemAdminClinicService
    {
    }
}
