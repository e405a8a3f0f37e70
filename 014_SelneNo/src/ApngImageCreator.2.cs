/*
 * Builds an ApngImage of the requested width and height when the options object is ApngOptions;
 * for any other options, including null, Create returns null.
 */
using SelneNo;
using SelneNo.FileFormats.Apng;
using SelneNo.ImageOptions;

internal sealed class ApngImageCreator : IImageCreator
{
    public ApngImageCreator()
    {
    }

    public Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        Image image = null;
        ApngOptions apngOptions = options as ApngOptions;
        if (apngOptions != null)
        {
            image = new ApngImage(apngOptions, width, height);
        }

        return image;
    }
}
