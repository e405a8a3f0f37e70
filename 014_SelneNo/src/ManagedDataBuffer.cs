using System.Collections;

internal class ManagedDataBuffer<T> : BufferBase<T>, DataSourceBase<T> where T : class, IList
{
    /// <summary>
    /// Current size is stored apart from capacity, and nothing here keeps it within DataMaxSize.
    /// </summary>
    private uint _offset;
    private readonly GrowableBuffer<T> _dataHolder = new GrowableBuffer<T>(0);

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <value>The data.</value>
    public T Data => _dataHolder.EnsureItems();

    /// <summary>
    /// Gets or sets the size of the max data.
    /// </summary>
    /// <value>The size of the max data.</value>
    public uint DataMaxSize
    {
        get => (uint)_dataHolder.GetCapacity();
        set => _dataHolder.SetCapacity(value);
    }

    /// <summary>
    /// Gets or sets the size of the current data.
    /// </summary>
    /// <value>The size of the current data.</value>
    public uint DataCurrentSize
    {
        get => _offset;
        set => _offset = value;
    }
}
