using System.Collections.Generic;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Interface.Services
{
    /// <summary>
    /// Keeps the issuances selected and unselected for writing and works out the items to issue
    /// and the economic unit's balance to issue.
    /// </summary>
    public interface IDistributionPurchaseEBTService
    {
        /// <summary>Issuances selected to be written.</summary>
        ClientList<cParticipantEBTIssuance> NewIssuances { get; }

        /// <summary>Issuances unselected (to be removed).</summary>
        ClientList<cParticipantEBTIssuance> DeletedIssuances { get; }

        /// <summary>Items to issue, by period.</summary>
        Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue { get; }

        /// <summary>Balance to issue of the economic unit, by period.</summary>
        Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> EUBalanceToIssueItems { get; }

        /// <summary>True when direct-ship foods are allowed.</summary>
        bool AllowDirectShip { get; }

        /// <summary>Resets the state kept for a previous view.</summary>
        void Reset();

        /// <summary>Selects the issuance to be written.</summary>
        void AddToNewIssuances(cParticipantEBTIssuance issuance);

        /// <summary>Unselects the issuance.</summary>
        void AddToDeletedIssuances(cParticipantEBTIssuance issuance);

        /// <summary>Clears the selected and unselected issuances.</summary>
        void ClearNewAndDeletedIssuances();

        /// <summary>Checks the items to issue against the food rules; alerts gets one alert per problem (or stays null).</summary>
        void ValidateItemsToIssue(ref ClientList<Alert> alerts);
    }
}
