using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.CodeController.Interface.BusinessEntities
{
    /// <summary>
    /// A numbered code list with its codes.
    /// </summary>
    public class cCodeType
    {
        #region Fields

        private ClientList<cCode> _cCodeList = new ClientList<cCode>();

        #endregion

        #region Properties

        /// <summary>
        /// The number of the code list (e.g. 86 for mail reasons).
        /// </summary>
        public int CodeTypeNr { get; set; }

        /// <summary>
        /// The codes of the list.
        /// </summary>
        public ClientList<cCode> cCodeList
        {
            get { return this._cCodeList; }
            set { this._cCodeList = value; }
        }

        #endregion
    }
}
