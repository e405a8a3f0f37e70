/*
 * Creates a JpegImage from the two integers when the options are JpegOptions. For any other
 * options, or null, Create returns null, and it never uses the stream.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class JpegImageCreator : IImageCreator
{

    public JpegImageCreator()
    {

    }

    public Image Create(StreamContainer a, ImageOptionsBase b, int c, int g)
    {
        Image k = null;
        JpegOptions l = b as JpegOptions;

        if (l != null)
        {
            k = new JpegImage(l, c, g);
        }

        return k;
    }
}
