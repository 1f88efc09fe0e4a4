// Stand-in for the code table service: code lists from the data file.
using System.Linq;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.CodeController.Services
{
    /// <summary>
    /// Gives code lists and code descriptions by code type number.
    /// </summary>
    public class CodeService : ICodeService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public CodeService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A copy of the code list, with its inactive codes or without them; an unknown list is empty.
        /// </summary>
        public cCodeType GetCodeList(int codeTypeNr, bool includeInactive, bool refresh = false)
        {
            cCodeType stored = this._data.CodeLists.Find(list => list.CodeTypeNr == codeTypeNr);
            cCodeType result = new cCodeType { CodeTypeNr = codeTypeNr };
            if (stored != null)
            {
                result.cCodeList = new ClientList<cCode>(stored.cCodeList.Where(code => includeInactive || code.Status == "A"));
            }
            return result;
        }

        /// <summary>
        /// The long description of the code in the list, or an empty text.
        /// </summary>
        public string GetCodeDescription(int codeTypeNr, string assignedCd)
        {
            cCode code = this.GetCodeList(codeTypeNr, true).cCodeList.Find(item => item.AssignedCd.Trim() == (assignedCd ?? string.Empty).Trim());
            return code == null ? string.Empty : code.LongDc;
        }

        #endregion
    }
}
