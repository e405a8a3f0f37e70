/*
 * Returns a new ApngImage of the given width and height when the options are ApngOptions; for any
 * other options, or null, it returns null.
 */
using SelneNo;
using SelneNo.FileFormats.Apng;
using SelneNo.ImageOptions;

internal sealed class ApngImageCreator : IImageCreator
{
    public Image Create(StreamContainer container, ImageOptionsBase imageOptions, int width, int height)
    {
        Image image = null;
        var apngOptions = imageOptions as ApngOptions;
        if (apngOptions != null)
        {
            image = new ApngImage(apngOptions, width, height);
        }
        return image;
    }
}
