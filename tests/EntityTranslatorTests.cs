/*
 * Round-trips signature images through the translator service taken from the running root work
 * item. A data set with one image and one deleted image goes to the service form and back. Every
 * copied field is compared, and the service form's session ID must come from the login service. A
 * second test shows that translating a lone image keeps InsertDt for an existing image but stamps
 * a new one with the current UTC time.
 */
using System;
using System.Linq;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.LoginController.Interface.Services;
using TALMEBEX.Services.SystemAdministration.BusinessObjects;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Job 13: signature images and signature capture data sets through the translator service.
    /// </summary>
    public class EntityTranslatorTests
    {
        private static cSignatureImage Signature(bool isNew)
        {
            // Fills every field with distinct IDs and a UTC InsertDt, so a dropped or swapped
            // field shows up in the comparison.
            return new cSignatureImage
            {
                isNew = isNew,
                ID = Guid.NewGuid(),
                BFam_ID = Guid.NewGuid(),
                CapturedImage = new byte[] { 1, 2, 3 },
                CaptureDt = new DateTimeOffset(2026, 11, 2, 9, 30, 0, TimeSpan.Zero),
                SPP_ID = Guid.NewGuid(),
                UserText = "I received my benefits",
                NoSignatureReasonCd = "MAIL",
                PersonType = "Proxy",
                InsertStfpId = Guid.NewGuid(),
                InsertDt = new DateTime(2026, 11, 2, 9, 31, 0, DateTimeKind.Utc),
            };
        }

        [Fact]
        public void ASignatureDataSetGoesToTheServiceFormAndBack()
        {
            Ui.Start((root, shell) =>
            {
                IEntityTranslatorService translator = root.Services.Get<IEntityTranslatorService>();
                cSignatureImage signature = Signature(false);
                cSignatureImage deleted = Signature(false);
                cSignatureCaptureDataSetEntity dataSet = new cSignatureCaptureDataSetEntity();
                dataSet.cSignatureImageList.Add(signature);
                dataSet.cSignatureImageDeletedList.Add(deleted);

                SignatureCaptureDataSetEntity serviceForm = translator.Translate<SignatureCaptureDataSetEntity>(dataSet);
                cSignatureCaptureDataSetEntity back = translator.Translate<cSignatureCaptureDataSetEntity>(serviceForm);

                Assert.Equal(root.Services.Get<ILoginService>().GetSessionID(), serviceForm.SessionID);
                Assert.Equal(deleted.ID, back.cSignatureImageDeletedList.Single().ID);
                cSignatureImage result = back.cSignatureImageList.Single();
                // Comparing two object arrays checks all ten fields in one assertion.
                Assert.Equal(
                    new object[] { signature.ID, signature.BFam_ID, signature.CapturedImage, signature.CaptureDt, signature.SPP_ID, signature.UserText, signature.NoSignatureReasonCd, signature.PersonType, signature.InsertStfpId, signature.InsertDt },
                    new object[] { result.ID, result.BFam_ID, result.CapturedImage, result.CaptureDt, result.SPP_ID, result.UserText, result.NoSignatureReasonCd, result.PersonType, result.InsertStfpId, result.InsertDt });
                // LocalInsertDt is the UTC InsertDt converted to local time.
                Assert.Equal(signature.InsertDt.ToLocalTime(), result.LocalInsertDt);
                // The image translated back records ten original values, and the CaptureDt among
                // them equals the source's.
                Assert.Equal(10, result.OriginalValues.Count);
                Assert.Equal(signature.CaptureDt, result.OriginalValues["CaptureDt"]);
            });
        }

        [Fact]
        public void OnlyANewSignatureIsStampedWithTheInsertTime()
        {
            Ui.Start((root, shell) =>
            {
                IEntityTranslatorService translator = root.Services.Get<IEntityTranslatorService>();
                cSignatureImage existing = Signature(false);
                cSignatureImage added = Signature(true);

                // This and the later UtcNow bracket the stamp: the new image's InsertDt must fall
                // between them. The existing image keeps its 9:31 UTC value.
                DateTime before = DateTime.UtcNow;
                SignatureImage existingForm = translator.Translate<SignatureImage>(existing);
                SignatureImage addedForm = translator.Translate<SignatureImage>(added);

                Assert.Equal(existing.InsertDt, existingForm.InsertDt);
                Assert.InRange(addedForm.InsertDt, before, DateTime.UtcNow);
                Assert.True(addedForm.isNew);
            });
        }
    }
}
