using System;

/// <summary>
/// Produces names for numeric codes of a source.
/// </summary>
internal abstract class FontSourceReader
{
    private CachedObject source;

    /// <summary>
    /// Gets the name for the specified code.
    /// </summary>
    public abstract string GetNameForCode(int code);

    /// <summary>
    /// Initializes a new instance of the <see cref="FontSourceReader"/> class.
    /// </summary>
    /// <param name="source"></param>
    protected FontSourceReader(CachedObject source)
    {
        this.source = source;
    }

    /// <summary>
    /// Gets the source.
    /// </summary>
    /// <returns></returns>
    protected CachedObject GetSource()
    {
        return source;
    }

    /// <summary>
    /// Creates the reader.
    /// </summary>
    /// <param name="source"></param>
    /// <exception cref="NotSupportedException"></exception>
    /// <returns></returns>
    public static FontSourceReader Create(CachedObject source)
    {
        // Each counter system maps to one implementation. Any other system reaches the
        // NotSupportedException below, and a null source throws NullReferenceException here.
        switch (source.GetSystem())
        {
            case CachedObject.CounterSystem.Cyclic:
                return new CyclicItemPicker(source);
            case CachedObject.CounterSystem.Numeric:
                return new NumberAlphabetEncoder(source);
            case CachedObject.CounterSystem.Alphabetic:
                return new NameGenerator(source);
            case CachedObject.CounterSystem.Symbolic:
                return new ColumnLabelBuilder(source);
            case CachedObject.CounterSystem.Extends:
                return new ChainedListSource(source);
            case CachedObject.CounterSystem.Additive:
                return new SizedTextFormatter(source);
        }
        throw new NotSupportedException();
    }
}
