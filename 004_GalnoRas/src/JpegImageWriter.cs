/*
 * Writes the image as a JPEG into the given stream, taking its quality from
 * RenderSettings3.Quality cast to int; the page number is not used.
 */
using System.IO;

internal sealed class JpegImageWriter : JpgViewBase
{
    private readonly ImageContainer image;

    private ImageContainer GetImage()
    {
        return image;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        var op = new SelneNo.ImageOptions.JpegOptions();
        op.Quality = (int)RenderSettings3.Quality;
        GetImage().bjxc().Save(stream, op);
    }
}
