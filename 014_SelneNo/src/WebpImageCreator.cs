/*
 * Builds a WebP image of the requested width and height; the stream is not used.
 */
using SelneNo;
using SelneNo.FileFormats.Webp;

/// <summary>
/// Represents the web-p image creator.
/// </summary>
internal sealed class WebpImageCreator : IImageCreator
{
    public Image Create(StreamContainer stream, ImageOptionsBase options, int newWidth, int newHeight)
    {
        // Option types other than WebPOptions become null and are passed on unchanged.
        SelneNo.ImageOptions.WebPOptions webPOptions = options as SelneNo.ImageOptions.WebPOptions;
        return new WebPImage(newWidth, newHeight, webPOptions);
    }
}
