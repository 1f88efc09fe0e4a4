using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.Services
{
    /// <summary>
    /// Holds the clinic services data of the family being served.
    /// </summary>
    public interface IClinicServicesDataModuleService
    {
        /// <summary>The family being served.</summary>
        cBenefitFamily BenefitFamily { get; }

        /// <summary>Economic unit selected.</summary>
        cIncomeFamily CurrentIncomeFamily { get; set; }

        /// <summary>The family's current income determination.</summary>
        cIncomeDeterm CurrentIncomeDetermination { get; }

        /// <summary>True when over-age and deceased participants are shown (the host toggles it).</summary>
        bool ShowingOverAgeAndDeceased { get; set; }

        /// <summary>All food items (containers with their categories).</summary>
        ClientList<cFIFoodItem> FIFoodItems { get; }

        /// <summary>Saves the family; true when saved.</summary>
        bool SaveBenefitFamily();
    }
}
