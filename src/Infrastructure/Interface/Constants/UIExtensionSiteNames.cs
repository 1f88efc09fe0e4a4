namespace TALMEBEX.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Names of the shell's extension sites (menus, tool strips) that modules may extend.
    /// Modules inherit this class to add their own site names beside the shared ones.
    /// </summary>
    public class UIExtensionSiteNames
    {
        /// <summary>The shell's main menu.</summary>
        public const string MainMenu = "MainMenu";

        /// <summary>The shell's main tool strip.</summary>
        public const string MainToolbar = "MainToolbar";

        /// <summary>The shell's status strip.</summary>
        public const string MainStatus = "MainStatus";
    }
}
