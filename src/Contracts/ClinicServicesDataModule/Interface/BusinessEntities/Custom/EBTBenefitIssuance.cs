using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// One issuance period of the food benefits tree: its label, month key and first day, with the
    /// participants (issuance view) or the packages (participant view) under it.
    /// </summary>
    public class EBTBenefitIssuance
    {
        #region Constructors

        /// <summary>
        /// Creates the period from its label ("first - last"), its month key (yyyyMM) and its
        /// first day to use.
        /// </summary>
        public EBTBenefitIssuance(string dateRange, int issuanceMonth, DateTime fdtu)
        {
            this.IssuancePeriod = dateRange;
            this.IssuanceMonth = issuanceMonth;
            this.FDTU = fdtu;
            this.Participants = new ClientList<EBTParticipant>();
            this.Packages = new ClientList<cParticipantEBTIssuance>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Label of the period shown in the tree.
        /// </summary>
        public string IssuancePeriod { get; set; }

        /// <summary>
        /// Month key, year and month as yyyyMM.
        /// </summary>
        public int IssuanceMonth { get; set; }

        /// <summary>
        /// First day to use of the period.
        /// </summary>
        public DateTime FDTU { get; set; }

        /// <summary>
        /// Participants with packages in the period (issuance view).
        /// </summary>
        public ClientList<EBTParticipant> Participants { get; private set; }

        /// <summary>
        /// Packages of the period (participant view).
        /// </summary>
        public ClientList<cParticipantEBTIssuance> Packages { get; private set; }

        #endregion
    }
}
