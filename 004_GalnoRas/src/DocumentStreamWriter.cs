/*
 * Renders a page by passing the output stream and a range created by the handler's CreateQuery to
 * the handler's processor.
 */
using System.IO;

internal sealed class DocumentStreamWriter : HtmlViewerBase
{
    private readonly MailViewHandler handler;

    private MailViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        IndexRange range = GetHandler().CreateQuery();
        GetHandler().GetProcessor().Process(output, range);
    }
}
