/*
 * Draws the signature image for each ImagesQRCodeSignOptions in the signing context onto a
 * SelneNo.Image. Percent or millimetre sizes are first turned into a crop rectangle based on the
 * image's size.
 */
using System.Drawing;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class ImagesQRCodeSigner : SingletonBase<ImagesQRCodeSigner>, ISignHandler
{
    /// <summary>
    /// Only SelneNo images are signed, and only with ImagesQRCodeSignOptions. Other option
    /// types are skipped.
    /// </summary>
    public void ApplySign(SigningContext src)
    {
        SelneNo.Image img = src.GetDocument() as SelneNo.Image;
        if (img != null)
        {
            foreach (SignOptions signOptions in src.dik().cxb())
            {
                var imgSignOptions = signOptions as ImagesQRCodeSignOptions;
                if (imgSignOptions == null)
                {
                    continue;
                }
                try
                {
                    // Only these units need the image's own size; other measure types go straight
                    // to drawing.
                    if (imgSignOptions.SizeMeasureType == MeasureType.Percents
                        || imgSignOptions.SizeMeasureType == MeasureType.Millimeters)
                    {
                        SizeF size = new SizeF(img.Width, img.Height);
                        PlacementLayout measureHandler = new PlacementLayout(imgSignOptions);
                        imgSignOptions.SetCropArea(measureHandler.ComputeRectangle(size));
                    }
                    // signOptions and imgSignOptions are the same object here.
                    ImageStamper.DrawSignatureImage(img, imgSignOptions.GetCachedStream(), imgSignOptions.RotationAngle, signOptions, src.GetSource());
                    src.RaiseProgress();
                }
                finally
                {
                    // Runs even if drawing throws, so ClearResources is called for each matching
                    // option. A failure skips RaiseProgress and ends the loop.
                    imgSignOptions.ClearResources();
                }
            }
        }
    }
}
