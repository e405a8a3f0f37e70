/// <summary>
/// Mutable set of queue settings with plain getters and setters. Only CreateDefault fills in
/// working values; the parameterless constructor leaves maxSize at 0 and the tag and handler null.
/// </summary>
internal sealed class QueueOptions
{
    private long maxSize;
    private int bufferSize;
    private int maxRequests;
    private int maxConnections;
    private FillOrder policy;
    private string tag;
    private bool enabled;
    private SerializationSurrogateRegistry handler;

    public QueueOptions()
    {
    }

    public static QueueOptions CreateDefault()
    {
        QueueOptions options = new QueueOptions();
        options.SetBufferSize(87040);
        options.SetMaxSize(0x7fffffffffffffffL);
        options.SetMaxRequests(100);
        options.SetMaxConnections(100);
        options.SetPolicy(FillOrder.Fifo);
        options.SetTag(string.Empty);
        options.SetEnabled(false);
        options.SetHandler(SerializationSurrogateRegistry.CreateDefault());
        return options;
    }

    public long GetMaxSize()
    {
        return this.maxSize;
    }

    /// <summary>
    /// Zero or negative values are stored as long.MaxValue, the same value CreateDefault uses, so
    /// once set, maxSize is never below 1.
    /// </summary>
    public void SetMaxSize(long value)
    {
        if (value > 0L)
        {
            this.maxSize = value;
        }
        else
        {
            this.maxSize = 0x7fffffffffffffffL;
        }
    }

    public int GetBufferSize()
    {
        return this.bufferSize;
    }

    /// <summary>
    /// This and the other setters store their argument unchecked, so zero, negative or null values
    /// pass through.
    /// </summary>
    public void SetBufferSize(int value)
    {
        this.bufferSize = value;
    }

    public int GetMaxRequests()
    {
        return this.maxRequests;
    }

    public void SetMaxRequests(int value)
    {
        this.maxRequests = value;
    }

    public int GetMaxConnections()
    {
        return this.maxConnections;
    }

    public void SetMaxConnections(int value)
    {
        this.maxConnections = value;
    }

    public FillOrder GetPolicy()
    {
        return this.policy;
    }

    public void SetPolicy(FillOrder value)
    {
        this.policy = value;
    }

    public string GetTag()
    {
        return this.tag;
    }

    public void SetTag(string value)
    {
        this.tag = value;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public SerializationSurrogateRegistry GetHandler()
    {
        return this.handler;
    }

    public void SetHandler(SerializationSurrogateRegistry value)
    {
        this.handler = value;
    }
}
