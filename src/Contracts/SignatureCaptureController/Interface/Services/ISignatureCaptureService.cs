using TALMEBEX.SignatureCaptureController.Interface.BusinessEntities;

namespace TALMEBEX.SignatureCaptureController.Interface.Services
{
    /// <summary>
    /// Captures signatures on the signature pad.
    /// </summary>
    public interface ISignatureCaptureService
    {
        /// <summary>
        /// Shows the request on the pad and returns the signature, or the reason there is none.
        /// </summary>
        SignatureResponse GetSignature(SignatureRequest request);
    }
}
