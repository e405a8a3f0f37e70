/*
 * Creates a BigTiffImage from a TiffFrame of the given size when the options are TiffOptions; any
 * other options, null included, yield null.
 */
using SelneNo;
using SelneNo.FileFormats.BigTiff;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class TiffImageCreator2 : IImageCreator
{
    public Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        TiffOptions tiffOptions = options as TiffOptions;
        if (tiffOptions != null)
        {
            return new BigTiffImage(new TiffFrame(tiffOptions, width, height));
        }
        return null;
    }
}
