/// <summary>
/// Holds the objects shared while writing a report.
/// </summary>
internal sealed class ReportingContext
{
    private readonly BinaryPacketWriter fWriter;
    private readonly ReportSink fSink;
    private readonly HandlerTracker fTracker;
    private readonly KnownNameTable fNames;
    private readonly NodeVisitor3 fVisitor;

    /// <summary>
    /// HandlerTracker receives this before fNames and fVisitor are assigned, so anything it reads
    /// from the context during its own construction sees those as null.
    /// </summary>
    internal ReportingContext(BinaryPacketWriter writer, ReportSink sink)
    {
        fWriter = writer;
        fSink = sink;
        fTracker = new HandlerTracker(this);
        // Built once from the sink's names and shared through GetCache.
        fNames = new KnownNameTable(sink.GetNames());
        fVisitor = new NodeVisitor3(this);
    }

    internal void WriteRecord(LogLevel level, string message)
    {
        // Every record goes to the sink's log under DiagnosticCode.Reporting; only the level and
        // the message vary.
        fSink.GetLog().Write(level, DiagnosticCode.Reporting, message);
    }

    internal BinaryPacketWriter GetContext()
    {
        return fWriter;
    }

    internal ReportSink GetSink()
    {
        return fSink;
    }

    internal HandlerTracker GetDocumentHandler()
    {
        return fTracker;
    }

    internal KnownNameTable GetCache()
    {
        return fNames;
    }

    internal NodeVisitor3 GetVisitor()
    {
        return fVisitor;
    }
}
