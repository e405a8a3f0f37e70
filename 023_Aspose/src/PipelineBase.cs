/*
 * Holds the per-pipeline state objects that subclasses work with and drives processing. Execute
 * asks the subclass for a reader over the input, calls StepIterator once for each MoveNext that
 * returns true, and wraps any exception in an ImageDataException with the original as inner
 * exception. LogOnce writes each message at most once per process for each concrete pipeline type.
 */
using System;
using System.Collections;

internal abstract class PipelineBase : IPipeline {
    protected OptionSet options;
    protected PlaceholderMarker2 context;
    protected CacheStore cache;
    protected Context timer;
    protected DataStore store;
    protected PipelineSettings settings;
    protected ILogger logger;
    private IRenderSink parent;

    protected abstract ReaderBase CreateIterator(ByteWindowStack input);

    protected abstract void StepIterator(ReaderBase reader);

    /// <summary>
    /// Uses default PipelineSettings.
    /// </summary>
    public PipelineBase() : this(new PipelineSettings()) {
    }

    /// <summary>
    /// Shared by all instances; only LogOnce takes it, around writes to loggedMessages.
    /// </summary>
    static System.Object lockObject = new System.Object();

    public PipelineBase(PipelineSettings settings) {
        this.timer = new Context();
        options = new OptionSet();
        this.context = new PlaceholderMarker2();
        this.cache = new CacheStore();
        this.store = new DataStore();
        this.settings = settings;
        // Every other collaborator is created fresh per instance; only the logger comes from the
        // shared Services instance.
        this.logger = Services.GetInstance().GetPrimary().CreateLogger();
    }

    /// <summary>
    /// Keys are the concrete type's full name joined to the message, so two pipeline types may each
    /// log the same text once.
    /// </summary>
    private static Hashtable loggedMessages = new Hashtable();

    public OptionSet Options {
        get { return options; }
    }

    public PlaceholderMarker2 CurrentContext {
        get { return this.context; }
    }

    public CacheStore Cache {
        get { return this.cache; }
    }

    public Context Timer {
        get { return this.timer; }
    }

    public DataStore Store {
        get { return this.store; }
    }

    public ILogger Logger {
        get { return this.logger; }
    }

    public PipelineSettings Settings {
        get { return this.settings; }
    }

    public IRenderSink Parent() {
        return parent;
    }

    public void Parent(IRenderSink value) {
        parent = value;
    }

    public void Execute(ByteWindowStack input) {
        try {
            ReaderBase reader = CreateIterator(input);
            while (reader.MoveNext()) {
                StepIterator(reader);
            }
        } catch (System.Exception e) {
            throw new ImageDataException(ResourceStrings.GetString(-1405648891), e);
        }
    }

    protected void LogOnce(string message) {
        string key = GetType().FullName + message;
        // The unlocked check skips the lock for messages already logged; the second check inside
        // the lock stops two threads that both passed the first from adding the same key, which
        // Hashtable.Add would reject with an exception.
        if (!loggedMessages.ContainsKey(key)) {
            lock (lockObject) {
                if (!loggedMessages.ContainsKey(key)) {
                    loggedMessages.Add(key, message);
                    this.logger.Log(string.Format(ResourceStrings.GetString(-1405648862), message));
                }
            }
        }
    }

    public delegate void VoidAction();
}
