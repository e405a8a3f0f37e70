/*
 * Reads records from a stream through a PdfLexer, parses each one and passes it to an
 * ObjectVisitor that shares a LoadContext2 with this loader. The NameFilter's IsLoaded flag is the
 * stop signal. After each record, ShouldStop ends the loop unless the record is excluded, in which
 * case the flag is reset and reading goes on. LoadImage keeps the attached stream as the context's
 * pending state for the whole load and always clears it in FinishLoad.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ImageDataLoader
{
    private readonly LoadContext2 loadContext;
    private readonly ObjectVisitor visitor;
    private StreamWrapper rootImage;
    private DataRecoveryMode recoveryMode;
    private readonly NameFilter filter;
    private readonly CancellableLoop cache;
    private readonly OptionsSnapshot statistics;

    public ImageDataLoader(RenderState6 metafile)
    {
        if (metafile == null)
            throw new ArgumentNullException(StringTable.GetString(1522692375));
        this.loadContext = new LoadContext2(this, metafile);
        this.visitor = new ObjectVisitor(this.loadContext);
        this.filter = new NameFilter();
        // The filter must be created before this line, because the CancellableLoop is built from
        // GetOptions().
        this.cache = new CancellableLoop(this.GetOptions());
        this.statistics = new OptionsSnapshot();
    }

    public DataRecoveryMode GetRecoveryMode()
    {
        return this.recoveryMode;
    }

    public void SetRecoveryMode(DataRecoveryMode value)
    {
        this.recoveryMode = value;
    }

    public NameFilter GetOptions()
    {
        return this.filter;
    }

    public CancellableLoop GetCache()
    {
        return this.cache;
    }

    public OptionsSnapshot GetStatistics()
    {
        return this.statistics;
    }

    /// <summary>
    /// Falls back to the stream being loaded, so during LoadImage the root image is available
    /// without a call to SetRootImage.
    /// </summary>
    public StreamWrapper GetRootImage()
    {
        return this.rootImage ?? this.loadContext.GetPendingState();
    }

    public void SetRootImage(StreamWrapper value)
    {
        this.rootImage = value;
    }

    public void LoadImage(Stream stream)
    {
        // A pending state means a load is still running, so a nested or concurrent LoadImage on
        // the same loader is refused.
        if (this.loadContext.GetPendingState() != null)
            throw new ApplicationException(StringTable.GetString(1522692376));
        try
        {
            // AttachStream sets Position to 0, so the stream must be seekable. Loading always
            // starts from its beginning.
            this.AttachStream(stream);
            this.ProcessTokens(this.loadContext.GetPendingState().GetSource());
        }
        finally
        {
            // Runs even when parsing throws, so the stop flag and the pending state are cleared
            // and the loader can be used again.
            this.FinishLoad();
        }
    }

    public void ProcessItems(IEnumerable<object> records, bool recordIter)
    {
        foreach (object record in records)
        {
            this.visitor.Visit(record, recordIter);
            if (this.ShouldStop(record))
                break;
        }
    }

    public void ProcessImage(StreamWrapper record)
    {
        if (record == null)
            throw new ArgumentNullException(StringTable.GetString(1522692534));
        this.SetRootImage(record);
        this.ProcessTokens(record.GetSource());
        this.SetRootImage(null);
    }

    public void ProcessDataSource(ByteText emfStream)
    {
        if (emfStream == null)
            throw new ArgumentNullException(StringTable.GetString(1522692539));
        this.ProcessItems(SExpressionParser.ParseTokens(new PdfLexer(emfStream)), false);
    }

    private void AttachStream(Stream stream)
    {
        stream.Position = 0L;
        PdfLexer lexer = new PdfLexer(stream);
        this.loadContext.SetPendingState(new StreamWrapper(lexer, false));
    }

    private void FinishLoad()
    {
        if (GetOptions().IsLoaded)
            this.GetOptions().Reset();
        this.loadContext.SetPendingState(null);
    }

    /// <summary>
    /// An excluded record clears the stop flag and lets processing continue. Any other record seen
    /// while the flag is set ends the loop.
    /// </summary>
    private bool ShouldStop(object record)
    {
        if (!this.GetOptions().IsLoaded)
            return false;
        if (this.GetOptions().IsExcluded(record))
        {
            this.GetOptions().Reset();
            return false;
        }
        else
            return true;
    }

    private void ProcessTokens(PdfLexer reader)
    {
        string recordName;
        // The flag is also tested before each read, so a flag set outside the loop stops
        // processing before the next record is parsed.
        while ((recordName = reader.ReadObject()) != null && !this.GetOptions().IsLoaded)
        {
            object record = SExpressionParser.ParseObject(recordName);
            this.visitor.Visit(record, false);
            if (this.ShouldStop(record))
                break;
        }
    }
}
