// Stand-in for the clinic services data module: the family of the session from the data file.
using System;
using System.IO;
using System.Xml.Serialization;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.ClinicServicesDataModule.Services
{
    /// <summary>
    /// Holds the benefit family of the session and saves it.
    /// </summary>
    public class ClinicServicesDataModuleService : IClinicServicesDataModuleService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public ClinicServicesDataModuleService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The benefit family of the session.
        /// </summary>
        public cBenefitFamily BenefitFamily
        {
            get { return this._data.BenefitFamily; }
        }

        /// <summary>
        /// The economic unit being worked on.
        /// </summary>
        public cIncomeFamily CurrentIncomeFamily { get; set; }

        /// <summary>
        /// The income determination of the session.
        /// </summary>
        public cIncomeDeterm CurrentIncomeDetermination
        {
            get { return this._data.CurrentIncomeDetermination; }
        }

        /// <summary>
        /// Whether the screens show over-age and deceased members too.
        /// </summary>
        public bool ShowingOverAgeAndDeceased { get; set; }

        /// <summary>
        /// The food items that benefits are made of.
        /// </summary>
        public ClientList<cFIFoodItem> FIFoodItems
        {
            get { return this._data.FIFoodItems; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the family: what was new or changed is now stored, and the family is read back
        /// as stored (new objects, as the clinic database gives them).
        /// </summary>
        public bool SaveBenefitFamily()
        {
            foreach (cParticipant participant in this.BenefitFamily.cParticipantList)
            {
                participant.cParticipantEBTIssuanceList.ForEach(issuance => issuance.isNew = issuance.isChanged = false);
            }
            this.BenefitFamily.cSignatureImageList.ForEach(signature => signature.isNew = signature.isChanged = false);

            XmlSerializer serializer = new XmlSerializer(typeof(cBenefitFamily));
            using (MemoryStream stored = new MemoryStream())
            {
                serializer.Serialize(stored, this.BenefitFamily);
                stored.Position = 0;
                this._data.BenefitFamily = (cBenefitFamily)serializer.Deserialize(stored);
            }
            if (this.CurrentIncomeFamily != null)
            {
                Guid currentId = this.CurrentIncomeFamily.ID;
                this.CurrentIncomeFamily = this.BenefitFamily.cIncomeFamilyList.Find(unit => unit.ID == currentId);
            }
            return true;
        }

        #endregion
    }
}
