/// <summary>
/// When the options are TiffOptions, returns a new TIFF image with one frame of the requested size;
/// any other options yield null.
/// </summary>
internal sealed class TiffImageCreator : SelneNo.IImageCreator
{
    public TiffImageCreator()
    {
    }

    public SelneNo.Image Create(SelneNo.StreamContainer stream, SelneNo.ImageOptionsBase options, int width, int height)
    {
        SelneNo.Image image = null;
        SelneNo.ImageOptions.TiffOptions tiffOptions = options as SelneNo.ImageOptions.TiffOptions;
        if (tiffOptions != null)
        {
            image = new SelneNo.FileFormats.Tiff.TiffImage(new SelneNo.FileFormats.Tiff.TiffFrame(tiffOptions, width, height));
        }
        return image;
    }
}
