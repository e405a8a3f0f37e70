/*
 * Renders a page as PNG by asking the handler's session to save into the supplied stream.
 * GetOptions builds the options once on first use, then only updates the page index on each later
 * call.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class PageImageRenderer : PngViewBase
{
    private RenderOptions2 _options;

    private readonly MboxViewHandler _handler;

    private MboxViewHandler GetHandler()
    {
        return this._handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream pageStream)
    {
        RenderOptions2 options = this.GetOptions(pageNumber);
        this.GetHandler().Session().Save(pageStream, options);
    }

    private RenderOptions2 GetOptions(int pageNumber)
    {
        if (this._options == null)
        {
            this._options = this.GetHandler().BuildQuery();
            this._options.SetOutputFormat(Image2DFormat.Png);
        }
        // Page numbers start at 1 while the index starts at 0, so page 3 becomes index 2.
        this._options.SetPageIndex(pageNumber - 1);
        return this._options;
    }
}
