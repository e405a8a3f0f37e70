/// <summary>
/// Stamps every image-barcode option onto an SelneNo image. Documents of any other type are
/// left untouched.
/// </summary>
internal sealed class ImageBarcodeSigner : SingletonBase<ImageBarcodeSigner>, ISignHandler
{
    public ImageBarcodeSigner() : base()
    {
    }

    /// <summary>
    /// Every ImagesBarcodeSignOptions in the context is drawn onto the same image in list order, so
    /// a later barcode paints over an earlier one where their areas overlap; options of other types
    /// are ignored.
    /// </summary>
    public void ApplySignature(SigningContext context)
    {
        SelneNo.Image image = context.GetDocument() as SelneNo.Image;
        if (image != null)
        {
            foreach (GalnoRas.Signature.Options.SignOptions options in context.GetSignOptions().GetItems())
            {
                GalnoRas.Signature.Options.ImagesBarcodeSignOptions barcodeOptions = options as GalnoRas.Signature.Options.ImagesBarcodeSignOptions;
                if (barcodeOptions != null)
                {
                    try
                    {
                        // Percent and millimetre sizes are relative, so the rectangle
                        // PlacementLayout computes against the image's pixel width and height is
                        // stored as the options' crop area before drawing.
                        if (barcodeOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Percents || barcodeOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Millimeters)
                        {
                            System.Drawing.SizeF size = new System.Drawing.SizeF(image.Width, image.Height);
                            PlacementLayout convert = new PlacementLayout(barcodeOptions);
                            barcodeOptions.SetCropArea(new System.Nullable<System.Drawing.Rectangle>(convert.ComputeRectangle(size)));
                        }
                        // GetSource supplies the file format, which decides whether
                        // DrawSignatureImage paints Tiff frames one by one or draws on the image
                        // once.
                        ImageStamper.DrawSignatureImage(image, barcodeOptions.GetCachedStream(), barcodeOptions.RotationAngle, options, context.GetSource());
                        context.RaiseProgress();
                    }
                    finally
                    {
                        // ClearResources sits in finally, so the options release their cached
                        // resources even when drawing throws; the exception still propagates and
                        // the remaining options are not drawn.
                        barcodeOptions.ClearResources();
                    }
                }

            }
        }
    }
}
