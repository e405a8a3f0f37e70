using System.Collections.Generic;

/// <summary>
/// Enumerates a sequence, projecting each element with a selector.
/// </summary>
/// <typeparam name="tSource">
/// The type of the elements of the source sequence.
/// </typeparam>
/// <typeparam name="tResult">
/// The type of the elements of the result sequence.
/// </typeparam>
internal struct SelectEnumerable<tSource, tResult> : System.Collections.Generic.IEnumerable<tResult>, System.Collections.Generic.IEnumerator<tResult>
{
    /// <summary>
    /// The function.
    /// </summary>
    private readonly Selector<tSource, tResult> selector;

    /// <summary>
    /// The enumerator.
    /// </summary>
    private readonly System.Collections.Generic.IEnumerator<tSource> enumerator;

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectEnumerable{tSource,tResult}"/> struct.
    /// </summary>
    ///
    /// <param name="source">
    /// The source.
    /// </param>
    ///
    /// <param name="function">
    /// The function.
    /// </param>
    public SelectEnumerable(IEnumerable<tSource> source, Selector<tSource, tResult> function)
    {
        // The source is enumerated once, at construction time, so every copy of this struct shares
        // that one enumerator.
        selector = function;
        enumerator = source.GetEnumerator();
    }

    /// <inheritdoc />
    public tResult Current => selector.Invoke(enumerator.Current);

    /// <inheritdoc />
    object System.Collections.IEnumerator.Current => Current;

    /// <inheritdoc />
    public bool MoveNext()
    {
        return enumerator.MoveNext();
    }

    /// <inheritdoc />
    public void Reset()
    {
        // Reset goes to the source enumerator, and many source enumerators throw on Reset.
        enumerator.Reset();
    }

    /// <inheritdoc />
    public System.Collections.Generic.IEnumerator<tResult> GetEnumerator()
    {
        // This returns a boxed copy that shares the same inner enumerator, so enumerating a second
        // time continues where the first stopped instead of starting again.
        return this;
    }

    /// <inheritdoc />
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        enumerator.Dispose();
    }
}
