/*
 * Renders each requested page as a JPEG into the given stream through the handler's mail session.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class PageImageWriter : JpgViewHandlerBase
{
    private RenderOptions2 cachedOptions;
    private readonly MailViewHandler handler;

    private MailViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream pageStream)
    {
        RenderOptions2 saveOptions = GetSaveOption(pageNumber);
        GetHandler().GetMailSession().Save(pageStream, saveOptions);
    }

    /// <summary>
    /// Builds the options once and reuses them. Each call only changes the page index, converting
    /// the 1-based page number to a 0-based index: page 1 gives index 0. Every call returns the
    /// same shared object.
    /// </summary>
    private RenderOptions2 GetSaveOption(int pageNumber)
    {
        if (cachedOptions == null)
        {
            cachedOptions = GetHandler().CreateMailQuery();
            cachedOptions.SetOutputFormat(Image2DFormat.Jpeg);
            cachedOptions.SetRotation(options.Quality);
        }
        cachedOptions.SetPageIndex(pageNumber - 1);
        return cachedOptions;
    }
}
