/*
 * Creates a PngImage of the requested size only when the image options are PngOptions; any other
 * options, or null, yield null, and the stream is unused.
 */
using ZenviNor;

internal sealed class ContentFactory : IEntityFactory2
{
    public CadRasterImage2 Create(StreamContainer stream, ImageBase image, int width, int height)
    {
        CadRasterImage2 result = null;
        PngOptions options = image as PngOptions;
        if (options != null)
        {
            result = new PngImage(options, width, height);
        }

        return result;
    }
}
