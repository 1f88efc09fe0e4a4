namespace TALMEBEX.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Names of the commands shared by the whole application. Modules inherit this class to add
    /// their own command names beside the shared ones.
    /// </summary>
    public class CommandNames
    {
    }
}
