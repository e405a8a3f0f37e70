/*
 * Provides the shared frame for stream processors: Accept asks the subclass for an iterator over
 * the input and calls ProcessStep until the iterator's aiyh() returns false. Every subclass gets
 * fresh helper objects, a settings holder and a logger from the ServiceLocator at construction.
 * ReportOnce logs an unimplemented chunk name only the first time per subclass type across all
 * instances, using a static dictionary shared under one lock.
 */
using System;

internal abstract class ProcessorBase : IVisitorTarget
{	
    protected UnusedPlaceholder2 primaryBuffer;

    protected NoopMarker secondaryBuffer;

    protected TertiaryReader colorTable;

    protected ValueStack pathSet;

    protected UnusedMarker3 mapping;

    protected ItemArrayHolder settings;

    protected ILogSink logger;

    /// <summary>
    /// Set only through SetCurrentItem; nothing in this class assigns it.
    /// </summary>
    private WrappingStreamReader currentItem;

    protected abstract ByteReaderBase CreateIterator(ByteBuffer p0);

    protected abstract void ProcessStep(ByteReaderBase p0);

    public ProcessorBase()
        : this(new ItemArrayHolder())
    {
    }

    private static readonly object syncRoot = new object();

    public ProcessorBase(ItemArrayHolder settings)
    {
        this.pathSet = new ValueStack();
        this.primaryBuffer = new UnusedPlaceholder2();
        this.secondaryBuffer = new NoopMarker();
        this.colorTable = new TertiaryReader();
        this.mapping = new UnusedMarker3();
        this.settings = settings;
        // The logger is fetched once here, so later changes to the ServiceLocator default do not
        // reach an existing processor.
        this.logger = ServiceLocator.GetInstance().GetDefaultHandler().oix();
    }

    private static System.Collections.Generic.Dictionary<string, string> reportedMessages = new System.Collections.Generic.Dictionary<string, string>();

    public UnusedPlaceholder2 GetPrimaryBuffer() {
        return this.primaryBuffer;
    }

    public NoopMarker GetSecondaryBuffer() {
        return this.secondaryBuffer;
    }

    public TertiaryReader GetColorTable() {
        return this.colorTable;
    }

    public ValueStack GetPathSet() {
        return this.pathSet;
    }

    public UnusedMarker3 GetMapping() {
        return this.mapping;
    }

    public ILogSink GetLogger() {
        return this.logger;
    }

    public ItemArrayHolder GetSettings() {
        return this.settings;
    }

    public WrappingStreamReader GetCurrentItem() {
        return this.currentItem;
    }

    public void SetCurrentItem(WrappingStreamReader value) {
        this.currentItem = value;
    }

    public void Accept(ByteBuffer image)
    {
        try {
            // Any exception from creating the iterator or from any step, including ones the
            // subclass throws, is wrapped in FontDataException with the original as its inner
            // exception.
            ByteReaderBase iterator = CreateIterator(image);
            while (iterator.aiyh()) ProcessStep(iterator);
        }
        catch (Exception e) {
            throw new FontDataException("CMX image loading failed.", e);
        }
    }

    protected void ReportOnce(string a) {
        // Joining the type name and message keeps the same message from two different subclasses
        // separate.
        string key = GetType().FullName + a;
        // The dictionary is static and shared by all processors, so the lock keeps concurrent
        // callers from adding the same key twice.
        lock (syncRoot) {
            if (reportedMessages.ContainsKey(key) == false) {
                reportedMessages.Add(key, a);
                logger.Log(string.Format("[{0}] chunk decoding is not yet implemented.", a));
            }
        }
    }

    public delegate void ProcessCallback();
}
