namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// A food benefits alert: a title (the heading alerts are grouped under) and the text.
    /// </summary>
    public class Alert : AlertBase
    {
        #region Properties

        /// <summary>
        /// Heading of the alert, e.g. the participant's name.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// True when the alert concerns a participant who is over age or deceased, so it is hidden
        /// unless those participants are shown.
        /// </summary>
        public bool PartIsOverAgedorDeceased { get; set; }

        #endregion
    }
}
