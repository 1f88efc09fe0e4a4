/*
 * Converts signature image records in both directions between this module's business entity and
 * the system administration service object. BusinessToService copies each field across and stamps
 * a fresh UTC insert date on new records. ServiceToBusiness copies the fields back and records
 * each loaded value in OriginalValues under its property name. It also derives a local-time insert
 * date. The staff identifier held by the translator is set through the constructor or the StfpID
 * property.
 */
using System;
using System.Data.SqlClient;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.Infrastructure.Library;
using TALMEBEX.Infrastructure.Library.EntityTranslators;
using fbe = TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using sys = TALMEBEX.Services.SystemAdministration.BusinessObjects;
using TALMEBEX.LoginController.Services;
using TALMEBEX.LoginController.Interface.Services;

namespace TALMEBEX.FoodBenefitsEBT.EntityTranslators
{
    public class SignatureImageTranslator : EntityMapperTranslator<fbe.cSignatureImage, sys.SignatureImage>
    {
        /// <summary>
        /// Staff identifier given at construction or through StfpID; it is Guid.Empty when the
        /// parameterless constructor is used.
        /// </summary>
        private Guid _stfpId;

        public SignatureImageTranslator()
        {
        }

        public SignatureImageTranslator(Guid stfpId)
        {
            this._stfpId = stfpId;
        }

        public virtual Guid StfpID
        {
            get { return this._stfpId; }
            set { this._stfpId = value; }

        }

        #region Translate functions.
        
        private Guid GetStfpID()
        {
            Guid stfpId = Guid.Empty;
            if (_stfpId.Equals(null) || _stfpId.Equals(Guid.Empty))
            {
                ILoginService loginSvc = new LoginService();
                stfpId = loginSvc.GetStfpID();
            }
            else
            {
                stfpId = _stfpId;
            }
            return stfpId;
        }

        #endregion

        #region Utility functions

        private string GetUserName(Guid id)
        {
            string userName = string.Empty;
            return (new LoginService() as ILoginService).GetUserName(id);
        }

        #endregion

        /// <summary>
        /// Builds a new service object from the entity. The translator service argument is not
        /// read, and InsertStfpId is copied from the entity as it stands.
        /// </summary>
        protected override sys.SignatureImage BusinessToService(IEntityTranslatorService service, fbe.cSignatureImage value)
        {
            sys.SignatureImage sig = new sys.SignatureImage();

            sig.isNew = value.isNew;
            sig.isChanged = value.isChanged;
            sig.ID = value.ID;
            sig.BFam_ID = value.BFam_ID;
            sig.CapturedImage = value.CapturedImage;
            sig.CaptureDt = value.CaptureDt;
            sig.SPP_ID = value.SPP_ID;
            sig.UserText = value.UserText;
            sig.NoSignatureReasonCd = value.NoSignatureReasonCd;
            sig.PersonType = value.PersonType;
            sig.InsertStfpId = value.InsertStfpId;
            // A new record gets the current UTC time as its insert date, so any InsertDt already
            // on a new entity is dropped. An existing record keeps its stored date.
            if (value.isNew)
            {
                sig.InsertDt = DateTime.UtcNow;
            }
            else
            {
                sig.InsertDt = value.InsertDt;
            }

            return sig;
        }

        /// <summary>
        /// Builds a business entity from the service object and pairs each copied property with an
        /// OriginalValues entry keyed by that property's name.
        /// </summary>
        protected override fbe.cSignatureImage ServiceToBusiness(IEntityTranslatorService service, sys.SignatureImage value)
        {
            fbe.cSignatureImage sig = new fbe.cSignatureImage();
            // Emptied first so that it holds only the values loaded below, one entry per copied
            // property.
            sig.OriginalValues.Clear();
            sig.ID = value.ID;
            sig.OriginalValues.Add("ID", value.ID);
            sig.BFam_ID = value.BFam_ID;
            sig.OriginalValues.Add("BFam_ID", value.BFam_ID);
            sig.CapturedImage = value.CapturedImage;
            sig.OriginalValues.Add("CapturedImage", value.CapturedImage);
            sig.CaptureDt = value.CaptureDt;
            sig.OriginalValues.Add("CaptureDt", value.CaptureDt);
            sig.SPP_ID = value.SPP_ID;
            sig.OriginalValues.Add("SPP_ID", value.SPP_ID);
            sig.UserText = value.UserText;
            sig.OriginalValues.Add("UserText", value.UserText);
            sig.NoSignatureReasonCd = value.NoSignatureReasonCd;
            sig.OriginalValues.Add("NoSignatureReasonCd", value.NoSignatureReasonCd);
            sig.PersonType = value.PersonType;
            sig.OriginalValues.Add("PersonType", value.PersonType);
            sig.InsertStfpId = value.InsertStfpId;
            sig.OriginalValues.Add("InsertStfpId", value.InsertStfpId);
            sig.InsertDt = value.InsertDt;
            sig.OriginalValues.Add("InsertDt", value.InsertDt);
            // LocalInsertDt is derived and is not tracked in OriginalValues. ToLocalTime treats an
            // Unspecified or Utc InsertDt as UTC, which matches the UtcNow stamp set for new
            // records.
            sig.LocalInsertDt = value.InsertDt.ToLocalTime();

            return sig;
        }
    }
}
