using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities
{
    /// <summary>
    /// A set of signatures to save: the current images and the ones removed.
    /// </summary>
    public class cSignatureCaptureDataSetEntity
    {
        #region Fields

        private ClientList<cSignatureImage> _cSignatureImageList = new ClientList<cSignatureImage>();

        private ClientList<cSignatureImage> _cSignatureImageDeletedList = new ClientList<cSignatureImage>();

        #endregion

        #region Properties

        /// <summary>
        /// The current signature images.
        /// </summary>
        public ClientList<cSignatureImage> cSignatureImageList
        {
            get { return this._cSignatureImageList; }
            set { this._cSignatureImageList = value; }
        }

        /// <summary>
        /// The signature images removed.
        /// </summary>
        public ClientList<cSignatureImage> cSignatureImageDeletedList
        {
            get { return this._cSignatureImageDeletedList; }
            set { this._cSignatureImageDeletedList = value; }
        }

        #endregion
    }
}
