/// <summary>
/// Draws an image-based text signature onto a loaded image document and raises progress once per
/// applied signature.
/// </summary>
internal sealed class ImageTextSigner : SingletonBase<ImageTextSigner>, ISignHandler2 {
    public ImageTextSigner() {
    }
    public void Apply(SigningContext context, GalnoRas.Signature.Options.SignOptions signOptions) {
        GalnoRas.Signature.Options.ImagesSignTextOptions textOptions = signOptions as GalnoRas.Signature.Options.ImagesSignTextOptions;
        SelneNo.Image image = context.GetDocument() as SelneNo.Image;
        // Does nothing unless the document is an image and the options are image text options.
        if (image != null && textOptions != null) {
            // Percent and millimetre sizes are relative, so the crop area is worked out against
            // the image's pixel width and height before drawing.
            if (textOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Percents || textOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Millimeters) {
                System.Drawing.SizeF imageSize = new System.Drawing.SizeF((float)image.Width, (float)image.Height);
                PlacementLayout layout = new PlacementLayout(signOptions);
                textOptions.SetCropArea(layout.ComputeRectangle(imageSize));
            }
            ImageStamper.DrawSignatureImage(image, textOptions.GetCachedStream(), textOptions.RotationAngle, signOptions, context.GetSource());
            context.RaiseProgress();
        }
    }
}
