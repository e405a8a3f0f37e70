/*
 * Writes an int array to a stream by loading it into the viewer's query options, then exporting
 * through the view context.
 */
using System.IO;

internal sealed class ArrayStreamWriter : ImageExporterBase
{
    private readonly MailViewer viewer;

    private MailViewer GetViewer()
    {
        return viewer;
    }

    protected internal override void WriteData(int[] data, Stream stream)
    {
        IndexRange val = GetViewer().CreateQueryOptions();
        val.Values(data);
        GetViewer().GetViewContext().Export(stream, val);
    }
}
