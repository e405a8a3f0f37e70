/// <summary>
/// Represents cache options.
/// </summary>
/// <remarks><para>
/// The <see cref="CreateDefault"/> static method returns an instance with
/// default values, of which only the non-default ones need to be set.</para></remarks>
internal sealed class CacheOptions
{
    #region Fields

    /// <summary>
    /// The size limit.
    /// </summary>
    private long sizeLimit;

    /// <summary>
    /// The buffer size.
    /// </summary>
    private int bufferSize;

    /// <summary>
    /// The maximum count.
    /// </summary>
    private int maxCount;

    /// <summary>
    /// The thread count.
    /// </summary>
    private int threadCount;

    /// <summary>
    /// The eviction policy to use.
    /// </summary>
    private EvictionPolicy evictionPolicy;

    /// <summary>
    /// The key prefix.
    /// </summary>
    private string keyPrefix;

    /// <summary>
    /// Whether the cache is read-only.
    /// </summary>
    private bool readOnly;

    /// <summary>
    /// The serializer.
    /// </summary>
    private AccessMode serializer;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheOptions"/> class.
    /// </summary>
    public CacheOptions()
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Creates a new set of <see cref="CacheOptions"/> with all default
    /// options which may be changed.
    /// </summary>
    /// <returns>A new <see cref="CacheOptions"/> instance.</returns>
    public static CacheOptions CreateDefault()
    {
        // Defaults go through the setters so the size-limit rule applies. A bare constructor
        // leaves sizeLimit 0, keyPrefix null and serializer at its default.
        var result = new CacheOptions();
        result.SetBufferSize(87040);
        // long.MaxValue is the value that stands for "no limit".
        result.SetSizeLimit(long.MaxValue);
        result.SetMaxCount(100);
        result.SetThreadCount(100);
        result.SetEvictionPolicy(EvictionPolicy.Fifo);
        result.SetKeyPrefix(string.Empty);
        result.SetReadOnly(false);
        result.SetSerializer(AccessMode.d());
        return result;
    }

    /// <summary>
    /// Returns the size limit.
    /// </summary>
    /// <returns>The size limit.</returns>
    public long GetSizeLimit()
    {
        return this.sizeLimit;
    }

    /// <summary>
    /// Sets the size limit.
    /// If the given limit is 0 or negative, there is no limit.
    /// </summary>
    /// <param name="sizeLimit">The size limit.</param>
    public void SetSizeLimit(long sizeLimit)
    {
        // Zero or a negative value is stored as long.MaxValue. For example, SetSizeLimit(0) then
        // GetSizeLimit() returns long.MaxValue. After any set, the getter never returns zero or
        // less.
        if (sizeLimit > 0)
        {
            this.sizeLimit = sizeLimit;
        }
        else
        {
            this.sizeLimit = long.MaxValue;
        }
    }

    /// <summary>
    /// Gets the buffer size.
    /// </summary>
    /// <returns>The buffer size.</returns>
    public int GetBufferSize()
    {
        return this.bufferSize;
    }

    /// <summary>
    /// Sets the buffer size.
    /// </summary>
    /// <param name="bufferSize">The buffer size.</param>
    public void SetBufferSize(int bufferSize)
    {
        // No range check is made. Zero or negative sizes are kept as given, unlike SetSizeLimit.
        this.bufferSize = bufferSize;
    }

    /// <summary>
    /// Gets the maximum count.
    /// </summary>
    /// <returns>The maximum count.</returns>
    public int GetMaxCount()
    {
        return this.maxCount;
    }

    /// <summary>
    /// Sets the maximum count.
    /// </summary>
    /// <param name="maxCount">The maximum count.</param>
    public void SetMaxCount(int maxCount)
    {
        // No range check is made, so zero or negative counts are stored unchanged.
        this.maxCount = maxCount;
    }

    /// <summary>
    /// Returns the thread count.
    /// </summary>
    /// <returns>The thread count.</returns>
    public int GetThreadCount()
    {
        return this.threadCount;
    }

    /// <summary>
    /// Sets the thread count.
    /// </summary>
    /// <param name="threadCount">The thread count.</param>
    public void SetThreadCount(int threadCount)
    {
        // No range check is made, so zero or negative thread counts are stored unchanged.
        this.threadCount = threadCount;
    }

    /// <summary>
    /// Returns the current eviction policy.
    /// </summary>
    /// <returns>The eviction policy.</returns>
    public EvictionPolicy GetEvictionPolicy()
    {
        return this.evictionPolicy;
    }

    /// <summary>
    /// Sets the eviction policy.
    /// </summary>
    /// <param name="evictionPolicy">The eviction policy.</param>
    public void SetEvictionPolicy(EvictionPolicy evictionPolicy)
    {
        this.evictionPolicy = evictionPolicy;
    }

    /// <summary>
    /// Gets the key prefix.
    /// </summary>
    /// <returns>The key prefix.</returns>
    public string GetKeyPrefix()
    {
        return this.keyPrefix;
    }

    /// <summary>
    /// Sets the key prefix.
    /// </summary>
    /// <param name="keyPrefix">The key prefix.</param>
    public void SetKeyPrefix(string keyPrefix)
    {
        // Null is accepted and returned unchanged by GetKeyPrefix.
        this.keyPrefix = keyPrefix;
    }

    /// <summary>
    /// Returns whether the cache is read-only.
    /// </summary>
    /// <returns><b>true</b> if the cache is read-only; otherwise, <b>false</b>.</returns>
    public bool IsReadOnly()
    {
        return this.readOnly;
    }

    /// <summary>
    /// Sets whether the cache is read-only.
    /// </summary>
    /// <param name="readOnly">
    /// <b>true</b> if the cache is read-only; otherwise, <b>false</b>.</param>
    public void SetReadOnly(bool readOnly)
    {
        this.readOnly = readOnly;
    }

    /// <summary>
    /// Gets the serializer.
    /// </summary>
    /// <returns>The serializer.</returns>
    public AccessMode GetSerializer()
    {
        return this.serializer;
    }

    /// <summary>
    /// Sets the serializer.
    /// </summary>
    /// <param name="serializer">The serializer to use.</param>
    public void SetSerializer(AccessMode serializer)
    {
        // Null is accepted and returned unchanged by GetSerializer.
        this.serializer = serializer;
    }

    #endregion Methods
}
