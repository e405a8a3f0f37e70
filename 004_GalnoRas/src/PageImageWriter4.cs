/// <summary>
/// Writes one page as a PNG image into a target stream by handing a query to the handler's
/// processor. The query is created on first use, set to PNG, and then reused by every later call.
/// Each call moves the query's start to pageNumber - 1, so page 1 maps to start 0.
/// </summary>
internal sealed class PageImageWriter4 : ImageWriterBase
{
    private IndexRange _query;
    private readonly MailViewHandler _handler;

    private MailViewHandler getHandler()
    {
        return this._handler;
    }

    protected internal override void WriteImage(int pageNumber, System.IO.Stream target)
    {
        IndexRange query = getQuery(pageNumber);
        getHandler().GetProcessor().cget(target, query);
    }

    private IndexRange getQuery(int pageNumber)
    {
        if (this._query == null)
        {
            this._query = getHandler().CreateQuery();
            this._query.ImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        }

        this._query.Start(pageNumber - 1);
        return this._query;
    }
}
