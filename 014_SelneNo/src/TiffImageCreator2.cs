/*
 * Builds a single-frame TIFF image of the given size from TiffOptions; any other options type
 * yields null.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class TiffImageCreator2 : IImageCreator
{
    public Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        Image image = null;
        TiffOptions tiffOptions = options as TiffOptions;
        if (tiffOptions != null)
        {
            image = new TiffImage(new TiffFrame(tiffOptions, width, height));
        }

        return image;
    }
}
