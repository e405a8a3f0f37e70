internal sealed class ExportState2
{
    /// <summary>
    /// Starts as a new empty directory, so it is never null unless SetOptions(null) is called.
    /// </summary>
    private TiffImageFileDirectory _options = new TiffImageFileDirectory();
    private long _length;
    private string _name;

    /// <summary>
    /// Gets the options.
    /// </summary>
    /// <returns></returns>
    public TiffImageFileDirectory GetOptions()
    {
        return _options;
    }
    /// <summary>
    /// Sets the options.
    /// </summary>
    /// <param name="options">The options.</param>
    public void SetOptions(TiffImageFileDirectory options)
    {
        // Stores the reference given; later changes by the caller are visible here.
        _options = options;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <returns></returns>
    public long GetLength()
    {
        return _length;
    }
    /// <summary>
    /// Sets the length.
    /// </summary>
    /// <param name="length">The length.</param>
    public void SetLength(long length)
    {
        _length = length;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns></returns>
    public string GetName()
    {
        return _name;
    }
    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="name">The name.</param>
    public void SetName(string name)
    {
        _name = name;
    }
}
