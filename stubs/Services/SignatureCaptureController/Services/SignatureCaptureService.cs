// Stand-in for the signature pad: the first signee the request lists signs, with a blank image.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using TALMEBEX.SignatureCaptureController.Interface.BusinessEntities;
using TALMEBEX.SignatureCaptureController.Interface.Services;

namespace TALMEBEX.SignatureCaptureController.Services
{
    /// <summary>
    /// Answers a signature request as the pad does after a signature: the request's first signee
    /// has signed the text shown, the image is blank, there is no error.
    /// </summary>
    public class SignatureCaptureService : ISignatureCaptureService
    {
        #region Methods

        /// <summary>
        /// The signature of the first signee of the request, as a blank PNG image.
        /// </summary>
        public SignatureResponse GetSignature(SignatureRequest request)
        {
            byte[] image;
            using (Bitmap blank = new Bitmap(300, 80))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(blank))
                {
                    graphics.Clear(Color.White);
                }
                blank.Save(stream, ImageFormat.Png);
                image = stream.ToArray();
            }

            return new SignatureResponse
            {
                ImageCapture = image,
                ErrorMessage = string.Empty,
                SignaturePadText = string.IsNullOrEmpty(request.SignaturePadText) ? request.Variable : request.SignaturePadText,
                FMemId = request.Signees == null ? default(System.Guid) : request.Signees.Keys.FirstOrDefault()
            };
        }

        #endregion
    }
}
