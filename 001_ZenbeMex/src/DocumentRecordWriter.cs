/// <summary>Reads property records into paragraph, list and table properties.</summary>
internal sealed class DocumentRecordWriter : IRecordReader
{
    /// <summary>
    /// Decodes the sprm records and calls back into ReadRecord through IRecordReader.
    /// </summary>
    private readonly SprmReader sprmReader;
    private readonly ParagraphSprmApplier paragraphApplier;
    private readonly BodyWriter bodyWriter;
    private ParagraphFormatData2 paragraphFormat;
    private ListState listState;
    private TableProperties tableProperties;

    internal DocumentRecordWriter(LoadContext d)
    {
        // Passing this as the reader makes ApplySprms dispatch each decoded record to ReadRecord
        // below.
        this.sprmReader = new SprmReader(this, d.reader, d.stream);
        // Table mode is on when the stream value, cast to int, is 257 or more.
        this.sprmReader.SetInTable((int)d.stream >= 257);
        this.paragraphApplier = new ParagraphSprmApplier(d);
        this.bodyWriter = new BodyWriter(d);
    }

    /// <summary>
    /// Each call starts from fresh paragraph and list state and retargets the applier before any
    /// sprms run, so nothing carries over from an earlier call. The sprms from d.cdsw() are applied
    /// before those in e, so e can overwrite them.
    /// </summary>
    internal void WriteDocument(DocumentInfo d, byte[] e)
    {
        this.paragraphFormat = new ParagraphFormatData2();
        this.listState = new ListState();
        // Left null so table properties are only created when a table sprm actually arrives.
        this.tableProperties = null;
        this.paragraphApplier.SetTarget(this.paragraphFormat, this.listState);
        this.paragraphFormat.bvuf(1000, d.ereu());
        sprmReader.ApplySprms(d.cdsw());
        sprmReader.ApplySprms(e);
        if (this.tableProperties != null)
            this.bodyWriter.ehjb();
        // Flushed last, after every sprm has been applied.
        this.paragraphApplier.Flush();
    }

    internal ParagraphFormatData2 GetCurrentDocument()
    {
        return this.paragraphFormat;
    }

    internal ListState GetCurrentStyles()
    {
        return this.listState;
    }

    internal TableProperties GetCurrentSection()
    {
        return tableProperties;
    }

    bool IRecordReader.ReadRecord(SprmCode d, SprmType e, int x, System.IO.BinaryReader y)
    {
        switch (e)
        {
            case SprmType.Paragraph:
                {
                    return this.paragraphApplier.ReadRecord(d, e, x, y);
                }
            case SprmType.Table:
                {
                    // The first table sprm creates the properties and registers them with the body
                    // writer. Later table sprms reuse them.
                    if (this.tableProperties == null)
                    {
                        this.tableProperties = new TableProperties();
                        this.bodyWriter.ehjb(this.tableProperties);
                    }
                    return this.bodyWriter.dozv(d, e, x, y);
                }

            // Other sprm types are accepted with no effect.
            default:
                return true;
        }
    }
    
}
