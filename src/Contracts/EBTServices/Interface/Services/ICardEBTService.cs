using System.Collections.Generic;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.EBTServices.Interface.Services
{
    /// <summary>
    /// The EBT card: the items being issued to it and the items found on it.
    /// </summary>
    public interface ICardEBTService
    {
        /// <summary>Items written (to be written) to the card, by period.</summary>
        Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue { get; }

        /// <summary>Items read from the card, by period.</summary>
        Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsOnCard { get; }
    }
}
