namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// Tracker of how the food benefits are distributed among the participants; the audit trail
    /// keeps one but reads nothing from it.
    /// </summary>
    public class ParticipantFoodBeneDistribution
    {
    }
}
