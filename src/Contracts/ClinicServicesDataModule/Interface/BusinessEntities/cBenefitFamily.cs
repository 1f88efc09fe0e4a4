using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// The family being served: economic units, participants, clinics, head of household, proxy and
    /// signatures.
    /// </summary>
    [Serializable]
    public class cBenefitFamily : cWICBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Creates the record with empty lists.
        /// </summary>
        public cBenefitFamily()
        {
            this.cIncomeFamilyList = new ClientList<cIncomeFamily>();
            this.cParticipantList = new ClientList<cParticipant>();
            this.cFamilyClinicList = new ClientList<cFamilyClinic>();
            this.cSignatureImageList = new ClientList<cSignatureImage>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Family ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// ID of the family's clinic.
        /// </summary>
        public Guid ClinicId { get; set; }

        /// <summary>
        /// ID of the family's local agency.
        /// </summary>
        public Guid LocalAgencyId { get; set; }

        /// <summary>
        /// Family ID in the state's system.
        /// </summary>
        public long FFFamilyID { get; set; }

        /// <summary>
        /// Day of the month the family's rolling issuance cycle starts (0 when none).
        /// </summary>
        public int FamilyFloatingDayToUse { get; set; }

        /// <summary>
        /// Language for printed and signed text (e.g. "ENGL").
        /// </summary>
        public string OutputLanguageCd { get; set; }

        /// <summary>
        /// The head of household.
        /// </summary>
        public cFamilyMember HeadOfHousehold { get; set; }

        /// <summary>
        /// The family's proxy, or null.
        /// </summary>
        public cFamilyMember Proxy { get; set; }

        /// <summary>
        /// Economic units.
        /// </summary>
        public ClientList<cIncomeFamily> cIncomeFamilyList { get; set; }

        /// <summary>
        /// Participants.
        /// </summary>
        public ClientList<cParticipant> cParticipantList { get; set; }

        /// <summary>
        /// Clinics the family was served by.
        /// </summary>
        public ClientList<cFamilyClinic> cFamilyClinicList { get; set; }

        /// <summary>
        /// Signatures captured.
        /// </summary>
        public ClientList<cSignatureImage> cSignatureImageList { get; set; }

        /// <summary>
        /// Participants that are neither over age nor deceased.
        /// </summary>
        [XmlIgnore]
        public ClientList<cParticipant> CurrentParticipants
        {
            get { return new ClientList<cParticipant>(this.cParticipantList.Where(part => !part.IsOverAgedOrDeceased)); }
        }

        /// <summary>
        /// All participants, over-age and deceased ones included.
        /// </summary>
        [XmlIgnore]
        public ClientList<cParticipant> CurrentParticipantsIncludingDeceasedAndOveraged
        {
            get { return new ClientList<cParticipant>(this.cParticipantList); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The economic unit with the given number, or null.
        /// </summary>
        public cIncomeFamily GetIncomeFamily(long economicUnitNr)
        {
            return this.cIncomeFamilyList.FirstOrDefault(family => family.EconomicUnitNr == economicUnitNr);
        }

        /// <summary>
        /// The clinic the family was served by on the given day (the latest one started by then),
        /// or null.
        /// </summary>
        public cFamilyClinic get_CurrentFamilyClinicAsOf(DateTime asOf)
        {
            return this.cFamilyClinicList
                .Where(clinic => clinic.StartDt.Date <= asOf.Date && (!clinic.EndDt.HasValue || clinic.EndDt.Value.Date >= asOf.Date))
                .OrderByDescending(clinic => clinic.StartDt)
                .FirstOrDefault();
        }

        /// <summary>
        /// The people who may sign, family member ID to name: the head of household, the current
        /// participants, then the proxy.
        /// </summary>
        public Dictionary<Guid, string> GetSignees()
        {
            Dictionary<Guid, string> signees = new Dictionary<Guid, string>();
            if (this.HeadOfHousehold != null)
            {
                signees[this.HeadOfHousehold.ID] = this.HeadOfHousehold.FullNameFirstNameFirst;
            }

            foreach (cParticipant part in this.CurrentParticipants)
            {
                if (part.FMem_ID != Guid.Empty && !signees.ContainsKey(part.FMem_ID))
                {
                    signees.Add(part.FMem_ID, part.FullNameFirstNameFirst);
                }
            }

            if (this.Proxy != null && !signees.ContainsKey(this.Proxy.ID))
            {
                signees.Add(this.Proxy.ID, this.Proxy.FullNameFirstNameFirst);
            }

            return signees;
        }

        /// <summary>
        /// Signer type of the family member: the head-of-household label for the head of household,
        /// "Proxy" for the proxy, else empty.
        /// </summary>
        public string GetSigneeType(Guid fmemId, string headOfHouseholdLabel)
        {
            if (this.HeadOfHousehold != null && this.HeadOfHousehold.ID == fmemId)
            {
                return headOfHouseholdLabel;
            }

            if (this.Proxy != null && this.Proxy.ID == fmemId)
            {
                return "Proxy";
            }

            return string.Empty;
        }

        #endregion
    }
}
