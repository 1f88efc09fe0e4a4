namespace TALMEBEX.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Names under which the shell registers its workspaces in the root work item. Modules
    /// inherit this class to name the same workspaces through their own namespace.
    /// </summary>
    public class WorkspaceNames
    {
        /// <summary>The deck workspace that holds the screen the clerk works on.</summary>
        public const string MainWorkspace = "MainWorkspace";

        /// <summary>The window workspace that shows popups as modal dialogs.</summary>
        public const string ModalWindows = "ModalWindows";

        /// <summary>
        /// Every shared workspace name, in the order a view is looked for when it is closed.
        /// </summary>
        public static readonly string[] All = new string[] { ModalWindows, MainWorkspace };
    }
}
