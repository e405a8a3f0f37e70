/// <summary>
/// Bundles a ByteEmitter session and a dws document, and builds three helpers at construction: an
/// OperatorWriter and a ResourceRegistry that each receive this context, and a LoadCache fed from
/// the document's axvx(). The getters hand each piece back unchanged. WriteLog forwards messages to
/// the document's ecbp() logger under the FontName category.
/// </summary>
internal sealed class DocumentContext
{
    private readonly ByteEmitter session;
    private readonly dws document;
    private readonly OperatorWriter layouts;
    private readonly LoadCache metrics;
    private readonly ResourceRegistry tables;

    internal DocumentContext(ByteEmitter session, dws document)
    {
        this.session = session;
        this.document = document;
        layouts = new OperatorWriter(this);
        metrics = new LoadCache(document.axvx());
        tables = new ResourceRegistry(this);
    }

    internal void WriteLog(LogLevel level, string message)
    {
        document.ecbp().beti(level, LogCategory.FontName, message);
    }

    internal ByteEmitter GetSession()
    {
        return session;
    }

    internal dws GetDocument()
    {
        return document;
    }

    internal OperatorWriter GetLayouts()
    {
        return layouts;
    }

    internal LoadCache GetMetrics()
    {
        return metrics;
    }

    internal ResourceRegistry GetTables()
    {
        return tables;
    }
}
