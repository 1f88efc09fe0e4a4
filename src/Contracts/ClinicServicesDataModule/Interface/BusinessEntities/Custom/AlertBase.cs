namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// Holds the text of an alert. It is a base class because C# does not let a class declare a
    /// member named as the class itself, and callers read the text as Alert.Alert.
    /// </summary>
    public abstract class AlertBase
    {
        #region Properties

        /// <summary>
        /// Alert text; sentences are separated by periods.
        /// </summary>
        public string Alert { get; set; }

        #endregion
    }
}
