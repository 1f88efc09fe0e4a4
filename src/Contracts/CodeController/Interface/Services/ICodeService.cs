using TALMEBEX.CodeController.Interface.BusinessEntities;

namespace TALMEBEX.CodeController.Interface.Services
{
    /// <summary>
    /// Gives the application's code lists.
    /// </summary>
    public interface ICodeService
    {
        /// <summary>
        /// Returns code list codeTypeNr: every code when includeInactive is set, else only the
        /// active ones (Status "A"). refresh asks for the list to be read again rather than taken
        /// from a cache.
        /// </summary>
        cCodeType GetCodeList(int codeTypeNr, bool includeInactive, bool refresh = false);

        /// <summary>
        /// Returns the description (LongDc) of code assignedCd in code list codeTypeNr.
        /// </summary>
        string GetCodeDescription(int codeTypeNr, string assignedCd);
    }
}
