namespace TALMEBEX.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Event broker topics shared by the shell (the host) and the modules. A topic is the key of
    /// the broker: publishers and subscribers must use exactly these strings. Modules inherit this
    /// class to add their own topics beside the shared ones.
    /// </summary>
    public class EventTopicNames
    {
        #region Presenters to the host

        /// <summary>
        /// Text for the host's status bar. Args: <c>EventArgs&lt;string&gt;</c>.
        /// </summary>
        public const string StatusUpdate = "StatusUpdate";

        /// <summary>
        /// Messages (screen errors, warnings) for the host's system message area.
        /// Args: <c>EventArgs&lt;ClientList&lt;cErrorMessage&gt;&gt;</c>.
        /// </summary>
        public const string SendSystemMessages = "SendSystemMessages";

        /// <summary>
        /// Empties the host's system message area. Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string ClearSystemMessages = "ClearSystemMessages";

        /// <summary>
        /// Sets up the host's food benefit alert scroller for the opening screen.
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string AddFoodBenefitsAlerts = "AddFoodBenefitsAlerts";

        /// <summary>
        /// Removes every alert from the host's food benefit alert scroller.
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string ClearFoodBenefitsAlerts = "ClearFoodBenefitsAlerts";

        /// <summary>
        /// Shows the given alerts in the host's food benefit alert scroller, replacing the ones
        /// shown before. Args: <c>EventArgs&lt;ClientList&lt;Alert&gt;&gt;</c>.
        /// </summary>
        public const string ShowFoodBenefitsAlerts = "ShowFoodBenefitsAlerts";

        /// <summary>
        /// Hides the host's food benefit alert scroller. Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string HideFoodBenefitsAlerts = "HideFoodBenefitsAlerts";

        /// <summary>
        /// The benefit family changed (for instance after a save): the host refreshes its family
        /// header from the clinic services data module. Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string UpdateFamilyHeader = "UpdateFamilyHeader";

        /// <summary>
        /// Raised by presenters before a long process (the host may disable its navigation).
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string BeforeProcess = "BeforeProcess";

        /// <summary>
        /// Raised by presenters after a long process. Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string AfterProcess = "AfterProcess";

        #endregion

        #region Host to the clinic services presenters

        /// <summary>
        /// The clerk asked to save: the open clinic services screen saves the benefit family.
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string SaveClinicServices = "SaveClinicServices";

        /// <summary>
        /// The benefit family was reloaded: the open clinic services screen rebinds.
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string RefreshFamily = "RefreshFamily";

        /// <summary>
        /// The clerk is moving to another clinic services area. Args:
        /// <c>EventArgs&lt;string, bool&gt;</c>: First is the name of the area being opened,
        /// Second is true when the screen now open is to be closed.
        /// </summary>
        public const string ChangingCSUIArea = "ChangingCSUIArea";

        /// <summary>
        /// Asked before an output (print) prompt: each open clinic services screen checks that
        /// nothing unsaved or unwritten is left, and sets Cancel to stop the prompt.
        /// Args: <c>System.ComponentModel.CancelEventArgs</c>.
        /// </summary>
        public const string CheckAndSaveForUIOutputPrompt = "CheckAndSaveForUIOutputPrompt";

        /// <summary>
        /// Asked before a card activity (hot card, replace card...): each open clinic services
        /// screen checks that nothing unsaved or unwritten is left, and sets Cancel to stop it.
        /// Args: <c>System.ComponentModel.CancelEventArgs</c>.
        /// </summary>
        public const string CheckAndSaveForCardActivities = "CheckAndSaveForCardActivities";

        /// <summary>
        /// The host closes the clinic services screen now open. Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string CloseYourCSView = "CloseYourCSView";

        /// <summary>
        /// The host's Close: every open screen and popup closes. Args: <c>EventArgs&lt;bool&gt;</c>.
        /// </summary>
        public const string Close = "Close";

        /// <summary>
        /// The host closes the popup now open. Args: <c>EventArgs&lt;bool&gt;</c>.
        /// </summary>
        public const string CloseYourView = "CloseYourView";

        /// <summary>
        /// The clerk toggled showing over-age and deceased participants: screens reload.
        /// Args: <c>System.EventArgs</c>.
        /// </summary>
        public const string ShowOverAgeAndDeceased = "ShowOverAgeAndDeceased";

        #endregion
    }
}
