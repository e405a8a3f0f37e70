/*
 * Saves the image reached through the held ImageHolder to the output stream with default PNG
 * options. The page index is not used.
 */
using System.IO;

using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ImageSaver3 : ImageWriterBase
{
    private readonly ImageHolder imageHolder;
    private ImageHolder GetImageHolder()
    {
        return imageHolder;
    }
    // Methods
    protected internal override void SaveAsPng(int pageIndex, Stream output)
    {
        ImageOptionsBase options = new PngOptions();
        GetImageHolder().bjxc().Save(output, options);
    }
}
