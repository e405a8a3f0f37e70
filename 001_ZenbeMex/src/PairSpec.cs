using System;

/// <summary>
/// Pair of a certificate chain and a context reference.
/// </summary>
internal sealed class PairSpec : NodeBase2
{
    private readonly CertificateChain first;
    private readonly ContextRef2 second;

    /// <summary>
    /// Initializes a new instance of the PairSpec class.
    /// </summary>
    /// <param name="items">The two items of the pair.</param>
    private PairSpec(ArgumentList items)
    {
        int count = items.Count;
        // Exactly two items are required. The message includes the actual count so that a wrong
        // arity can be diagnosed.
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077952145));
        }

        // Items are taken by position: the first becomes the certificate chain and the second the
        // context reference.
        this.first = CertificateChain.Wrap((object)items[0]);
        this.second = ContextRef2.ccls((object)items[1]);
    }

    /// <summary>
    /// Initializes a new instance of the PairSpec class.
    /// </summary>
    /// <param name="first">The certificate chain.</param>
    /// <param name="second">The context reference.</param>
    public PairSpec(CertificateChain first, ContextRef2 second)
    {
        // Both parts must be non-null, so GetFirst and GetSecond never return null for a pair
        // built here.
        this.first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077952156));
        this.second = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077952111));
    }

    /// <summary>
    /// Initializes a new instance of the PairSpec class.
    /// </summary>
    /// <param name="record">The record holding both items.</param>
    public PairSpec(PairRecord record)
    {
        if (record == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077952114));
        }

        // The parts are copied from the record without null checks of their own.
        this.first = record.GetFirst();
        this.second = record.GetSecond();
    }

    /// <summary>
    /// Creates a pair from an object.
    /// </summary>
    /// <param name="obj">The source object.</param>
    /// <returns>The pair, or null.</returns>
    public static PairSpec Create(object obj)
    {
        // Null input gives null rather than an exception, so callers must handle a missing pair.
        if (obj == null)
        {
            return null;
        }

        // An existing PairSpec is returned as the same instance, not copied.
        PairSpec pair = obj as PairSpec;
        if (pair != null)
        {
            return pair;
        }

        // Any other object is parsed as an argument list. A list whose count is not two throws
        // ArgumentException.
        return new PairSpec(ArgumentList.amml(obj));
    }

    /// <summary>
    /// Creates a pair from a source stream.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <param name="isExplicit">The explicit flag.</param>
    /// <returns>The pair.</returns>
    public static PairSpec Create(SourceStream source, bool isExplicit)
    {
        return new PairSpec(ArgumentList.amml(source, isExplicit));
    }

    /// <summary>
    /// Creates a pair from a source stream in strict mode.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <param name="isExplicit">The explicit flag.</param>
    /// <returns>The pair.</returns>
    public static PairSpec CreateStrict(SourceStream source, bool isExplicit)
    {
        // This differs from Create only in the list reader used, which is the strict variant.
        return new PairSpec(ArgumentList.ammm(source, isExplicit));
    }

    /// <summary>
    /// Creates a pair from a map entry.
    /// </summary>
    /// <param name="map">The map.</param>
    /// <returns>The pair.</returns>
    public static PairSpec Create(OrderedMap2 map)
    {
        // The entry stored under this constant key is looked up. A missing entry reaches Create as
        // null and yields null.
        return Create((object)OrderedMap2.LookupEntry(map, OrderedMap2.ConstantKey33));
    }

    /// <summary>
    /// Gets the certificate chain.
    /// </summary>
    /// <returns>The certificate chain.</returns>
    public CertificateChain GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the context reference.
    /// </summary>
    /// <returns>The context reference.</returns>
    public ContextRef2 GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Converts the pair to an encoded object.
    /// </summary>
    /// <returns>The encoded object.</returns>
    public override AsnObject zip()
    {
        // The encoded form keeps the same order as the constructor: the chain first, then the
        // context.
        return new ValueCollection2((NodeBase2)this.first, (NodeBase2)this.second);
    }
}
