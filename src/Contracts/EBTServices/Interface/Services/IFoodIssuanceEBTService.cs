using System;
using System.Collections.Generic;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Interface.Services
{
    /// <summary>
    /// Issues benefits to the EBT card (or the host when online), reads the card and keeps the
    /// transfers of a replacement card.
    /// </summary>
    public interface IFoodIssuanceEBTService
    {
        /// <summary>True when the EBT system is online (host based).</summary>
        bool IsOnline { get; }

        /// <summary>True when the EBT system is offline (smart card).</summary>
        bool IsOffline { get; }

        /// <summary>Family worked on.</summary>
        cBenefitFamily CurrentBenefitFamily { get; }

        /// <summary>Economic unit worked on.</summary>
        cIncomeFamily CurrentIncomeFamily { get; }

        /// <summary>The economic unit's most recent active card, or null.</summary>
        cEBTCard MostRecentActiveCard { get; }

        /// <summary>The economic unit's most recent hot card, or null.</summary>
        cEBTCard MostRecentHotCard { get; }

        /// <summary>ID of the signed-in staff person.</summary>
        Guid CurrentStfpID { get; }

        /// <summary>First day of the current issuance period.</summary>
        DateTime CurrentPeriodIssuanceDate { get; }

        /// <summary>True when the card has been read.</summary>
        bool HasCardBeenRead { get; }

        /// <summary>True when new issuances are waiting to be written.</summary>
        bool HasNewBenefits { get; }

        /// <summary>True when anything is selected to be written.</summary>
        bool HasAnythingToWrite { get; }

        /// <summary>True when benefits are waiting to be transferred to a replacement card.</summary>
        bool AnyTransfersPending { get; }

        /// <summary>True when a transfer needs the card to be read first.</summary>
        bool DoesTransferRequireCardRead { get; }

        /// <summary>Periods with a transfer pending.</summary>
        List<IssuanceDates> PendingTransferDates { get; }

        /// <summary>Items to transfer, by period.</summary>
        Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToTransfer { get; }

        /// <summary>Items to transfer as shown in the tree, by period; null when none were worked out.</summary>
        Dictionary<IssuanceDates, ClientList<IssuanceItem>> DisplayItemsToTransfer { get; }

        /// <summary>Benefits on the card after the last read or write, for the receipt.</summary>
        List<BenefitsData> LatestBenefits { get; }

        /// <summary>Text describing the issuance, shown on the signature pad.</summary>
        string IssuanceDescriptionForSignature { get; }

        /// <summary>Resets the state kept for a previous view.</summary>
        void Reset();

        /// <summary>Clears the card read state.</summary>
        void ResetCardService();

        /// <summary>Reads the items on the card; false when nothing was read.</summary>
        bool ReadItemsOnCard();

        /// <summary>True when a transfer is pending for the period starting on the date.</summary>
        bool TransferDatePending(DateTime firstDate);

        /// <summary>
        /// True when the items to issue were worked out; quantitiesChanged tells whether they
        /// differ from what was shown.
        /// </summary>
        bool ItemsToIssueQuantitiesChanged(ref bool quantitiesChanged);

        /// <summary>
        /// Issues (or transfers) the selected benefits with the given reasons and records them.
        /// </summary>
        void IssueBenefits(string issueOverrideReason, string reissueOverrideReason, string mailReason, string manualAdjustReasonCode, string manualAdjustReason, bool forTransfer);

        /// <summary>
        /// Issues the selected benefits remotely: the EBT host holds them until the card is next
        /// used, and they are recorded as a pending remote issuance of the card.
        /// </summary>
        void IssueRemoteBenefits(string issueOverrideReason, string reissueOverrideReason);

        /// <summary>The card's latest issuance covering the period starting on the date, optionally skipping remote ones.</summary>
        cEBTIssuance LatestIssuance(DateTime firstDate, bool skipREMO);
    }
}
