/*
 * Wraps exactly three values, each converted by FallbackResult.cvbq, and can turn them back into
 * an ItemList2 of the same three in order. Instances come only from the static factories, which
 * all pass a ValueList2 into the private constructor, so the count check there holds for every
 * instance.
 */
using System;

/// <summary>
/// Sequence of three elements.
/// </summary>
internal sealed class TripleSequence2 : DocumentHandleBase
{
    private readonly FallbackResult first;
    private readonly FallbackResult second;
    private readonly FallbackResult third;

    private TripleSequence2(ValueList2 items)
    {
        int count = items.Count;
        // Any other count fails with an ArgumentException whose message ends with the actual
        // count; a two-item list, for example, reports 2.
        if (count != 3)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246002425));
        }

        // Position matters: item 0 becomes First, item 1 Second and item 2 Third, and
        // GetDataHandle emits them in that same order.
        this.first = FallbackResult.cvbq((object)items[0]);
        this.second = FallbackResult.cvbq((object)items[1]);
        this.third = FallbackResult.cvbq((object)items[2]);
    }

    /// <summary>
    /// Creates an instance from an object.
    /// </summary>
    /// <param name="obj">The source object.</param>
    /// <returns>Result</returns>
    public static TripleSequence2 FromObject(object obj)
    {
        // Null input yields null rather than an exception.
        if (obj == null)
        {
            return null;
        }

        TripleSequence2 sequence = obj as TripleSequence2;
        // An existing instance is returned as the same object, not rebuilt.
        if (sequence != null)
        {
            return sequence;
        }

        return new TripleSequence2(ValueList2.brye(obj));
    }

    /// <summary>
    /// Creates an instance from a reader.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="explicitly">The flag passed to the list.</param>
    /// <returns>Result</returns>
    public static TripleSequence2 FromReader(ValueSource2 source, bool explicitly)
    {
        return new TripleSequence2(ValueList2.brye(source, explicitly));
    }

    /// <summary>
    /// Creates an instance from a loader.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="explicitly">The flag passed to the list.</param>
    /// <returns>Result</returns>
    public static TripleSequence2 FromLoader(ValueSource2 source, bool explicitly)
    {
        // Differs from FromReader only in using bryf instead of brye on the source; the flag is
        // forwarded untouched.
        return new TripleSequence2(ValueList2.bryf(source, explicitly));
    }

    /// <summary>
    /// Gets the first element.
    /// </summary>
    /// <returns>Property value</returns>
    public FallbackResult First()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the second element.
    /// </summary>
    /// <returns>Property value</returns>
    public FallbackResult Second()
    {
        return this.second;
    }

    /// <summary>
    /// Gets the third element.
    /// </summary>
    /// <returns>Property value</returns>
    public FallbackResult Third()
    {
        return this.third;
    }

    /// <summary>
    /// Converts the current object into a list of its elements.
    /// </summary>
    /// <returns>The constructed object.</returns>
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(new DocumentHandleBase[] { this.first, this.second, this.third });
    }
}
