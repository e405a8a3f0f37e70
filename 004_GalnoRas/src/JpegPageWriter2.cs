/*
 * Saves one page of the viewer's source image to a stream as JPEG at the configured quality,
 * adding vector rasterization options when the viewer reports a Corel format.
 */
using SelneNo.ImageOptions;

internal sealed class JpegPageWriter2 : JpgViewBase
{
    private readonly CorelImageViewer _vectorRasterizer;

    private CorelImageViewer GetViewer()
    {
        return this._vectorRasterizer;
    }

    protected internal override void WritePage(int pageNumber, System.IO.Stream outputStream)
    {
        var opts = new JpegOptions
        {
            Quality = (int)RenderSettings3.Quality
        };
        if (GetViewer().IsCorelFormat())
        {
            opts.VectorRasterizationOptions = GetViewer().CreateRasterizationOptions();
        }
        // pageNumber is one-based: page 1 maps to Pages[0].
        GetViewer().GetSourceImage().Pages[pageNumber - 1].Save(outputStream, opts);
    }
}
