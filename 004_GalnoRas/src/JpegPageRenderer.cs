/*
 * Writes a single page as JPEG to a stream. Render options are built once on first use and then
 * reused, and only the page index changes on each call.
 */
using System.IO;

internal sealed class JpegPageRenderer : JpgViewBase
{
    private RenderOptions renderOptions;
    private readonly OutlookViewHandler viewHandler;

    private OutlookViewHandler GetViewHandler()
    {
        return viewHandler;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        RenderOptions exportOptions = GetRenderOptions(pageNumber);
        GetViewHandler().GetStorage().bxau(stream, exportOptions);
    }

    private RenderOptions GetRenderOptions(int pageNumber)
    {
        if (renderOptions == null)
        {
            renderOptions = GetViewHandler().CreateQuery();
            renderOptions.uum(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg);
            renderOptions.uum(RenderSettings3.Quality);
        }

        // pageNumber is 1-based, and the value passed on is pageNumber - 1, so page 1 becomes 0.
        renderOptions.uun(pageNumber - 1);
        return renderOptions;
    }
}
