using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A participant of the family, with the EBT issuances, returned formula and certification terminations.
    /// </summary>
    [Serializable]
    public class cParticipant : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cParticipant()
        {
            this.cParticipantEBTIssuanceList = new ClientList<cParticipantEBTIssuance>();
            this.cParticipantEBTIssuanceDeletedList = new ClientList<cParticipantEBTIssuance>();
            this.cReturnedFormulaList = new ClientList<cReturnedFormula>();
            this.cCertificationTerminationList = new ClientList<cCertificationTermination>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Participant ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Family member ID.
        /// </summary>
        public Guid FMem_ID { get; set; }

        /// <summary>
        /// First name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Birth date.
        /// </summary>
        public DateTime? BirthDt { get; set; }

        /// <summary>
        /// WIC category: "C" for a child, else a woman's or infant's category.
        /// </summary>
        public string CategoryCd { get; set; }

        /// <summary>
        /// Date of death, if deceased.
        /// </summary>
        public DateTime? DeceasedDt { get; set; }

        /// <summary>
        /// True when the participant is included as pending.
        /// </summary>
        public bool IncludePending { get; set; }

        /// <summary>
        /// End of the latest certification.
        /// </summary>
        public DateTime? LatestCertificationEndDt { get; set; }

        /// <summary>
        /// Current membership in an economic unit.
        /// </summary>
        public cParticipantIncomeFamily CurrentParticipantIncFamily { get; set; }

        /// <summary>
        /// EBT issuances.
        /// </summary>
        public ClientList<cParticipantEBTIssuance> cParticipantEBTIssuanceList { get; set; }

        /// <summary>
        /// EBT issuances removed, to be deleted when saved.
        /// </summary>
        public ClientList<cParticipantEBTIssuance> cParticipantEBTIssuanceDeletedList { get; set; }

        /// <summary>
        /// Formula returned.
        /// </summary>
        public ClientList<cReturnedFormula> cReturnedFormulaList { get; set; }

        /// <summary>
        /// Certification terminations.
        /// </summary>
        public ClientList<cCertificationTermination> cCertificationTerminationList { get; set; }

        /// <summary>
        /// Name, first name first.
        /// </summary>
        [XmlIgnore]
        public string FullNameFirstNameFirst
        {
            get { return (this.FirstName + " " + this.LastName).Trim(); }
        }

        /// <summary>
        /// Name, last name first ("Last, First").
        /// </summary>
        [XmlIgnore]
        public string FullNameLastNameFirst
        {
            get { return this.LastName + ", " + this.FirstName; }
        }

        /// <summary>
        /// End of the latest certification as MM/dd/yyyy, or empty.
        /// </summary>
        [XmlIgnore]
        public string LatestCertificationEndDateString
        {
            get { return this.LatestCertificationEndDt.HasValue ? this.LatestCertificationEndDt.Value.ToString("MM/dd/yyyy") : string.Empty; }
        }

        /// <summary>
        /// The termination with the latest effective date, or null.
        /// </summary>
        [XmlIgnore]
        public cCertificationTermination LatestCertificationTermination
        {
            get
            {
                cCertificationTermination latest = null;
                foreach (cCertificationTermination termination in this.cCertificationTerminationList)
                {
                    if (latest == null || termination.EffectiveDt > latest.EffectiveDt)
                    {
                        latest = termination;
                    }
                }

                return latest;
            }
        }

        /// <summary>
        /// True when the participant is deceased, or is a child (WIC serves children up to their
        /// fifth birthday) whose fifth birthday has come.
        /// </summary>
        [XmlIgnore]
        public bool IsOverAgedOrDeceased
        {
            get
            {
                bool overAged = this.CategoryCd == "C" && this.BirthDt.HasValue && this.BirthDt.Value.Date.AddYears(5) <= DateTime.Today;
                return this.DeceasedDt.HasValue || overAged;
            }
        }

        #endregion
    }
}
