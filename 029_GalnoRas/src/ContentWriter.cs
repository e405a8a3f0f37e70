using System.IO;

/// <summary>
/// Writes the mail archive export as HTML.
/// </summary>
internal sealed class ContentWriter : OutputWriterBase
{
    private readonly ExportHost loadContext;

    private ExportHost GetLoadContext()
    {
        return loadContext;
    }

    protected internal override void WriteContent(int pageNumber, Stream outputStream)
    {
        var result = GetLoadContext().mqu();
        GetLoadContext().mqt().WriteHtml(outputStream, result);
    }
}
