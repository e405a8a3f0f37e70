/*
 * Creates a wrapped image of the given size from TIFF options; any other options type, or null,
 * yields null.
 */
using Aspose.PSD;

internal sealed class TiffImageCreator2 : IImageCreator
{
    public Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        Image image = null;
        var tiffOptions = options as Aspose.PSD.ImageOptions.TiffOptions;
        if (tiffOptions != null)
        {
            image = new ImageWrapper(new ImageContext2(tiffOptions, width, height));
        }
        return image;
    }
}
