using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.LoginController.Interface.Services;
using TALMEBEX.LoginController.Services;
using SAService = TALMEBEX.Services.SystemAdministration.BusinessObjects;
using System;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Library.EntityTranslators;

namespace TALMEBEX.FoodBenefitsEBT.EntityTranslators
{
    /// <summary>
    /// Entity translator for Signature Capture Data set between
    /// Business and service domains.
    /// </summary>
    public class SignatureCaptureDataSetTranslator : EntityMapperTranslator<cSignatureCaptureDataSetEntity, SAService.SignatureCaptureDataSetEntity>
    {
        #region Private Members

        /// <summary>
        /// This stays Guid.Empty unless it is set through the constructor or SessionID. When empty,
        /// GetSessionID asks the login service instead.
        /// </summary>
        private Guid _sessionId;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// With this constructor every translation takes the session id from a new LoginService.
        /// </summary>
        public SignatureCaptureDataSetTranslator()
        {}

        public SignatureCaptureDataSetTranslator(Guid sessionId)
        {
            _sessionId = sessionId;
        }

        #endregion Constructor

        #region Public Properties and Functions

        /// <summary>
        /// Setting this to Guid.Empty restores the fallback to the login service.
        /// </summary>
        public virtual Guid SessionID 
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
        #endregion Public Properties and Functions
 
        #region Private Properties and Functions

        /// <summary>
        /// Returns the stored session id when it is not Guid.Empty. Otherwise it creates a
        /// LoginService and asks it for the id on each call, without caching the result.
        /// </summary>
        private Guid GetSessionID()
        {
            Guid gID = Guid.Empty;

            // A Guid is a value type, so comparing it with null never matches, and only Guid.Empty
            // selects the login service.
            if (_sessionId.Equals(null) ||
                _sessionId.Equals(Guid.Empty))
            {
                ILoginService service = new LoginService();
                gID = service.GetSessionID();
            }
            else
            {
                gID = _sessionId;
            }

            return gID;
        }

        #endregion Private Properties and Functions

        #region Translator Methods
        /// <summary>
        /// Method to translate a SignatureCaptureDataSetEntity business object
        /// to a service DTO entity.
        /// </summary>
        /// <param name="service">
        /// Service that is executing the action handler.
        /// </param>
        /// <param name="value">
        /// Business object to convert.
        /// </param>
        /// <returns>
        /// DTO representation of the business object.
        /// </returns>
        protected override SAService.SignatureCaptureDataSetEntity BusinessToService(IEntityTranslatorService service, cSignatureCaptureDataSetEntity value)
        {
            SAService.SignatureCaptureDataSetEntity serviceEntity = new SAService.SignatureCaptureDataSetEntity();
            {
                // The session id comes from the translator, not from the business entity.
                serviceEntity.SessionID = GetSessionID();
                // Both image lists are converted to arrays and translated element-wise through the
                // same translator service, so a mapper for the image types must be registered
                // there.
                serviceEntity.SignatureImageList = service.Translate<SAService.SignatureImage[]>(value.cSignatureImageList.ToArray());
                // Deleted images are carried separately so the service side receives removals as
                // well as current images.
                serviceEntity.SignatureImageDeletedList = service.Translate<SAService.SignatureImage[]>(value.cSignatureImageDeletedList.ToArray());
            }
            return serviceEntity;
        }

        /// <summary>
        /// Method to translate a SignatureCaptureDataSetEntity DTO entity to a business object.
        /// </summary>
        /// <param name="service">
        /// Service that is executing the action handler.
        /// </param>
        /// <param name="value">
        /// DTO entity to convert.
        /// </param>
        /// <returns>
        /// Business object representation of the DTO entity.
        /// </returns>
        protected override cSignatureCaptureDataSetEntity ServiceToBusiness(IEntityTranslatorService service, SAService.SignatureCaptureDataSetEntity value)
        {
            // The business entity does not carry the session id back; only the two image lists are
            // restored.
            cSignatureCaptureDataSetEntity BOEntity = new cSignatureCaptureDataSetEntity();
            cSignatureImage[] images = service.Translate<cSignatureImage[]>(value.SignatureImageList);
            // The translated arrays are wrapped in new ClientList instances, so the business
            // object gets its own list objects rather than the DTO arrays.
            BOEntity.cSignatureImageList = new ClientList<cSignatureImage>(images);

            cSignatureImage[] deletedImages = service.Translate<cSignatureImage[]>(value.SignatureImageDeletedList);
            BOEntity.cSignatureImageDeletedList = new ClientList<cSignatureImage>(deletedImages);
            return BOEntity;
        }
        #endregion Translator Methods

    }


}
