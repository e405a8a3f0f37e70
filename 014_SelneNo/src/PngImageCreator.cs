using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;

internal sealed class PngImageCreator : IImageCreator
{
    /// <summary>
    /// Creates the image with the specified size.
    /// </summary>
    /// <param name="stream">New image stream.</param>
    /// <param name="options">Image options of the image to be created.</param>
    /// <param name="newWidth">New image width.</param>
    /// <param name="newHeight">New image height.</param>
    /// <returns>The created image.</returns>
    public Image Create(StreamContainer stream, ImageOptionsBase options, int newWidth, int newHeight)
    {
        // Options that are not PngOptions give null instead of an exception, so callers must check
        // the result; the stream is not used.
        SelneNo.ImageOptions.PngOptions pngOptions = options as PngOptions;
        Image image = null;
        if (pngOptions != null)
        {
            image = new PngImage(pngOptions, newWidth, newHeight);
        }

        return image;
    }
}
