/// <summary>
/// Mutable holder for queue options: timeout, capacity, batch size, retry count, eviction policy,
/// label, an enabled flag and a SerializationSurrogates filter. CreateDefault returns a fully
/// populated instance. Only SetTimeout adjusts its input; the other setters store values as given.
/// </summary>
internal sealed class QueueSettings
{
    private long timeout;
    private int capacity;
    private int batchSize;
    private int retryCount;
    private EvictionPolicy evictionPolicy;
    private string label;
    private bool enabled;
    private SerializationSurrogates filter;

    public static QueueSettings CreateDefault()
    {
        QueueSettings settings = new QueueSettings();
        // Defaults set a capacity of 87040, an unbounded timeout, 100 for both batch size and
        // retry count, FIFO eviction, and disabled.
        settings.SetCapacity(87040);
        settings.SetTimeout(long.MaxValue);
        settings.SetBatchSize(100);
        settings.SetRetryCount(100);
        settings.SetEvictionPolicy(EvictionPolicy.Fifo);
        // The label defaults to an empty string rather than null, so GetLabel on a default
        // instance never returns null.
        settings.SetLabel(string.Empty);
        settings.SetEnabled(false);
        settings.SetFilter(SerializationSurrogates.CreateDefault());
        return settings;
    }

    public long GetTimeout()
    {
        QueueSettings settings = this;
        return settings.timeout;
    }

    /// <summary>
    /// Zero or negative values mean no limit. SetTimeout(0) and SetTimeout(-5) both store
    /// long.MaxValue, while SetTimeout(5000) stores 5000.
    /// </summary>
    public void SetTimeout(long value)
    {
        if (value > 0)
        {
            timeout = value;
        }
        else
        {
            timeout = long.MaxValue;
        }
    }

    public int GetCapacity()
    {
        QueueSettings settings = this;
        return settings.capacity;
    }

    public void SetCapacity(int value)
    {
        // Capacity is stored unchecked, so zero or negative values pass through.
        capacity = value;
    }

    public int GetBatchSize()
    {
        QueueSettings settings = this;
        return settings.batchSize;
    }

    public void SetBatchSize(int value)
    {
        batchSize = value;
    }

    public int GetRetryCount()
    {
        QueueSettings settings = this;
        return settings.retryCount;
    }

    public void SetRetryCount(int value)
    {
        retryCount = value;
    }

    public EvictionPolicy GetEvictionPolicy()
    {
        QueueSettings settings = this;
        return settings.evictionPolicy;
    }

    public void SetEvictionPolicy(EvictionPolicy value)
    {
        evictionPolicy = value;
    }

    public string GetLabel()
    {
        QueueSettings settings = this;
        return settings.label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public bool IsEnabled()
    {
        QueueSettings settings = this;
        return settings.enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public SerializationSurrogates GetFilter()
    {
        QueueSettings settings = this;
        return settings.filter;
    }

    public void SetFilter(SerializationSurrogates value)
    {
        filter = value;
    }
}
