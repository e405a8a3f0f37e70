/*
 * Builds a JpegImage of the given size only when the options are JpegOptions.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;

internal sealed class JpegImageCreator : IImageCreator
{
    public JpegImageCreator()
    {
    }

    public Image Create(StreamContainer streamContainer, ImageOptionsBase options, int width, int height)
    {
        Image image = null;
        JpegOptions jpegOptions = options as JpegOptions;
        if (jpegOptions != null)
        {
            image = new JpegImage(jpegOptions, width, height);
        }
        // Null when the options are of any other type or are null; streamContainer is never used.
        return image;
    }
}
