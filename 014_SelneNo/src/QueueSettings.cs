/// <summary>
/// Queue settings class.
/// </summary>
internal sealed class QueueSettings
{
    private long maxSize;

    private int bufferSize;

    private int capacity;

    private int threshold;

    private CacheOrder policy;

    private string label;

    private bool enabled;

    private SurrogateRegistry context;

    /// <summary>
    /// Creates settings with the default values.
    /// </summary>
    /// <returns>The default settings.</returns>
    public static QueueSettings CreateDefault()
    {
        // Each call builds a separate instance with its own SurrogateRegistry, so default settings
        // never share a context.
        QueueSettings settings = new QueueSettings();
        settings.SetBufferSize(87040);
        // long.MaxValue is the same value SetMaxSize stores for "no limit".
        settings.SetMaxSize(long.MaxValue);
        settings.SetCapacity(100);
        settings.SetThreshold(100);
        settings.SetPolicy(CacheOrder.Fifo);
        settings.SetLabel(string.Empty);
        settings.SetEnabled(false);
        settings.SetContext(SurrogateRegistry.Create());
        return settings;
    }

    /// <summary>
    /// Gets the limit on the maximum size.
    /// </summary>
    public long GetMaxSize()
    {
        return maxSize;
    }

    /// <summary>
    /// Sets the limit on the maximum size.
    /// A value that is not greater than zero removes the limit.
    /// </summary>
    public void SetMaxSize(long value)
    {
        // Zero or negative means unlimited and is stored as long.MaxValue. After this call,
        // GetMaxSize never returns a value at or below zero.
        if (value > 0)
        {
            maxSize = value;
        }
        else
        {
            maxSize = long.MaxValue;
        }
    }

    /// <summary>
    /// Gets the buffer size.
    /// </summary>
    public int GetBufferSize()
    {
        return bufferSize;
    }

    /// <summary>
    /// Sets the buffer size.
    /// </summary>
    public void SetBufferSize(int value)
    {
        // No range check here or in the other setters: zero, negative and null values are stored
        // as given.
        bufferSize = value;
    }

    /// <summary>
    /// Gets the capacity.
    /// </summary>
    public int GetCapacity()
    {
        return capacity;
    }

    /// <summary>
    /// Sets the capacity.
    /// </summary>
    public void SetCapacity(int value)
    {
        capacity = value;
    }

    /// <summary>
    /// Gets the threshold.
    /// </summary>
    public int GetThreshold()
    {
        return threshold;
    }

    /// <summary>
    /// Sets the threshold.
    /// </summary>
    public void SetThreshold(int value)
    {
        threshold = value;
    }

    /// <summary>
    /// Gets the policy.
    /// </summary>
    public CacheOrder GetPolicy()
    {
        return policy;
    }

    /// <summary>
    /// Sets the policy.
    /// </summary>
    public void SetPolicy(CacheOrder value)
    {
        policy = value;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string GetLabel()
    {
        return label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    public void SetLabel(string value)
    {
        label = value;
    }

    /// <summary>
    /// Gets a value indicating whether it is enabled.
    /// </summary>
    public bool IsEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Sets a value indicating whether it is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    /// <summary>
    /// Gets the context.
    /// </summary>
    public SurrogateRegistry GetContext()
    {
        return context;
    }

    /// <summary>
    /// Sets the context.
    /// </summary>
    public void SetContext(SurrogateRegistry value)
    {
        context = value;
    }
}
