/*
 * Writes a page by having the host build render options and then rendering the host's storage into
 * the supplied stream.
 */
using System.IO;

internal sealed class StreamContentWriter : HtmlViewerBase
{
    private readonly OutlookViewHandler host;

    private OutlookViewHandler GetHost()
    {
        return host;
    }

    protected internal override void WritePage(int index, Stream stream)
    {
        RenderOptions sum = GetHost().CreateQuery();
        GetHost().GetStorage().Render(stream, sum);
    }
}
