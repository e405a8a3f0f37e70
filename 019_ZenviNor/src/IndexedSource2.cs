internal sealed class IndexedSource2 : Element5
{
    /// <summary>
    /// The source providing the count.
    /// </summary>
    private readonly CountSource _source;
    /// <summary>
    /// The length used when no source is set.
    /// </summary>
    private int _length;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedSource2"/> class.
    /// </summary>
    /// <param name="source">The <see cref="CountSource"/> instance.</param>
    public IndexedSource2(CountSource source)
    {
        _source = source;
    }

    /// <summary>
    /// Gets the length from the source, or the stored length when there is no source.
    /// </summary>
    public int GetLength()
    {
        // A set source always takes precedence, which makes SetIndex have no effect on GetLength.
        if (_source != null)
            return _source.dput();

        return _length;
    }

    public void SetIndex(int value)
    {
        _length = value;
    }
}
