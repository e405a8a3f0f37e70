using System;
using System.Collections.Generic;

internal abstract class ExportPipelineBase : IDocumentComponents
{
    protected PlaceholderBlock4 renderer;
    protected Placeholder7 layout;
    protected ImageContextHolder canvas;
    protected ValueStack palette;
    protected DecodeTable resourceCache;
    protected ItemList2 settings;
    protected ILogger logger;
    private ForwardingBase progressSink;

    protected abstract SequenceCursor CreateRunner(ByteSegmentBuffer buffer);
    protected abstract void RunStep(SequenceCursor cursor);

    public ExportPipelineBase() : this(new ItemList2())
    {
    }

    private static object _padlock = new object(); 
    static Dictionary<string, string> _reportedOptionsMessages = new Dictionary<string, string>();

    public ExportPipelineBase(ItemList2 settings)
    {
        this.palette = new ValueStack();
        this.renderer = new PlaceholderBlock4();
        this.layout = new Placeholder7();
        this.canvas = new ImageContextHolder();
        this.resourceCache = new DecodeTable();
        this.settings = settings;
        this.logger = ServiceLocator.Instance().GetPolicy().GetLogger();
    }

    /// <summary>
    /// Gets the renderer.
    /// </summary>
    public PlaceholderBlock4 GetCore()
    {
        return this.renderer;
    }

    /// <summary>
    /// Gets the layout.
    /// </summary>
    public Placeholder7 GetContent()
    {
        return this.layout;
    }

    /// <summary>
    /// Gets the canvas.
    /// </summary>
    public ImageContextHolder GetStyles()
    {
        return this.canvas;
    }

    /// <summary>
    /// Gets the palette.
    /// </summary>
    public ValueStack GetResources()
    {
        return this.palette;
    }

    /// <summary>
    /// Gets the resource cache.
    /// </summary>
    public DecodeTable GetSettings()
    {
        return this.resourceCache;
    }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    public ILogger GetMetadata()
    {
        return this.logger;
    }

    /// <summary>
    /// Gets the settings.
    /// </summary>
    public ItemList2 GetLayoutInfo()
    {
        return this.settings;
    }

    /// <summary>
    /// Gets the progress sink.
    /// </summary>
    public ForwardingBase GetProgressSink()
    {
        return this.progressSink;
    }

    /// <summary>
    /// Sets the progress sink.
    /// </summary>
    public void SetProgressSink(ForwardingBase sink)
    {
        this.progressSink = sink;
    }

    /// <summary>
    /// Runs every step produced for the given buffer.
    /// </summary>
    public void SetLayoutInfo(ByteSegmentBuffer buffer)
    {
        try
        {
            SequenceCursor cursor = this.CreateRunner(buffer);
            while (cursor.MoveNext())
            {
                this.RunStep(cursor);
            }
        }
        catch (Exception ex)
        {
            throw new ProcessingException7(StringTable.GetString(1522869968), ex);
        }
    }

    /// <summary>
    /// Logs a message about a setting only once per type.
    /// </summary>
    protected void LogOnce(string setting)
    {
        string key = GetType().FullName + setting;
        lock (_padlock)
        {
            if (!_reportedOptionsMessages.ContainsKey(key))
            {
                _reportedOptionsMessages.Add(key, setting);
                this.logger.Log(string.Format(StringTable.GetString(1522869939), setting));
            }
        }
    }

    #region member delegates

    public delegate void CompletionHandler();

    #endregion
}
