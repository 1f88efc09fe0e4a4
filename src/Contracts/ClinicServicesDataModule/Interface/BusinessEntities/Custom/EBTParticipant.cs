using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// A participant node of the food benefits tree, with the participant's packages (issuance
    /// view) or issuance periods (participant view).
    /// </summary>
    public class EBTParticipant
    {
        #region Constructors

        /// <summary>
        /// Creates the node for the given participant.
        /// </summary>
        public EBTParticipant(cParticipant participant)
        {
            this.TheParticipant = participant;
            this.Issuances = new ClientList<EBTBenefitIssuance>();
            this.Packages = new ClientList<cParticipantEBTIssuance>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The participant.
        /// </summary>
        public cParticipant TheParticipant { get; private set; }

        /// <summary>
        /// Participant ID.
        /// </summary>
        public Guid ID
        {
            get { return this.TheParticipant.ID; }
        }

        /// <summary>
        /// Participant's birth date.
        /// </summary>
        public DateTime? BirthDt
        {
            get { return this.TheParticipant.BirthDt; }
        }

        /// <summary>
        /// Text of the node: name (first name first) and birth date, e.g. "Ana Lopez (03/05/2022)".
        /// </summary>
        public string TreeviewParticipantName
        {
            get
            {
                string name = this.TheParticipant.FullNameFirstNameFirst;
                return this.BirthDt.HasValue ? name + " (" + this.BirthDt.Value.ToShortDateString() + ")" : name;
            }
        }

        /// <summary>
        /// Issuance periods of the participant (participant view).
        /// </summary>
        public ClientList<EBTBenefitIssuance> Issuances { get; private set; }

        /// <summary>
        /// Packages of the participant (issuance view).
        /// </summary>
        public ClientList<cParticipantEBTIssuance> Packages { get; private set; }

        #endregion
    }
}
