/*
 * Draws signature images onto a raster image held by the signing context, one stamp per matching
 * option, and reports progress after each. Sizes given in percents or millimeters are first turned
 * into a pixel crop area from the image's width and height. Each option's resources are released
 * whether or not drawing succeeds.
 */
using SelneNo;
using GalnoRas.Signature.Options;
using ColorType = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics;

/// <summary>
/// Stamps each ImagesSignImageOptions onto an SelneNo image. Other document types and option
/// types are ignored.
/// </summary>
internal sealed class ImageStampApplier : SingletonBase<ImageStampApplier>, ISignHandler
{
    public ImageStampApplier()
    {
    }

    #region ISignHandler Members

    /// <summary>
    /// Signs image document.
    /// </summary>
    /// <param name="handler">Document handler.</param>
    public void StampImages(SigningContext handler)
    {
        object imageObj = handler.GetDocument();
        Image image = imageObj as Image;
        if (image != null)
        {
            foreach (SignOptions signOpt in handler.GetSignOptions().GetItems())
            {
                ImagesSignImageOptions stampOpt = signOpt as ImagesSignImageOptions;
                if (stampOpt != null)
                {
                    try
                    {
                        // Other measure types keep whatever crop area the option already holds.
                        if (stampOpt.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Percents ||
                            stampOpt.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Millimeters)
                        {
                            System.Drawing.SizeF doubleSize = new System.Drawing.SizeF(image.Width,
                                image.Height);
                            PlacementLayout convert = new PlacementLayout(stampOpt);
                            stampOpt.SetCropArea(convert.ComputeRectangle(doubleSize));
                        }

                        // draw the signature image onto the image
                        ImageStamper.DrawSignatureImage(image, stampOpt.EnsureImageStream(), stampOpt.RotationAngle, signOpt, handler.GetSource());
                        // Progress is raised only after a successful draw; a draw that throws
                        // skips it but still reaches ClearResources.
                        handler.RaiseProgress();
                    }
                    finally
                    {
                        stampOpt.ClearResources();
                    }
                }
            }
        }
    }

    #endregion
}
