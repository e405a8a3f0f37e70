/*
 * Holds an algorithm reference, its key info and two optional parts, and turns them into one
 * ordered sequence object for encoding. The constructors require the first two values and accept
 * null for the filter and the adapter array. The static factories either return an existing
 * instance or build a ValueList2 from an object or a tagged source and pass it to a constructor
 * that takes that list. GetDataHandle writes the parts back out in a fixed order.
 */
using System;

/// <summary>
/// Represents an algorithm with its key info and optional extra data.
/// </summary>
internal sealed partial class AlgorithmIdentifier2 : DocumentHandleBase
{
    private readonly ContainerData algorithm;
    private readonly KeyInfo keyInfo;
    private readonly CategoryFilter filter;
    private readonly ValueList2 extras;

    public AlgorithmIdentifier2(ContainerData wspr, KeyInfo xpr, CategoryFilter xfrm, FallbackResult[] adapters)
    {
        // Only the algorithm and key info are checked for null; a null filter or adapter array is
        // accepted, as the shorter constructors show by passing null.
        algorithm = wspr ?? throw new ArgumentNullException(StringTable.Get(1245999284));
        keyInfo = xpr ?? throw new ArgumentNullException(StringTable.Get(1245999265));
        filter = xfrm;

        // Array covariance allows this assignment without copying, so writing an element that is
        // not a FallbackResult through this reference would throw ArrayTypeMismatchException.
        DocumentHandleBase[] a = adapters;
        extras = ItemList2.CreateOrNull(a);
    }

    public AlgorithmIdentifier2(ContainerData wspr, KeyInfo xpr, CategoryFilter xfrm) : this(wspr, xpr, xfrm, null)
    {
    }

    public AlgorithmIdentifier2(ContainerData wspr, KeyInfo xpr)
        : this(wspr, xpr, null, null)
    {
    }

    public static AlgorithmIdentifier2 FromObject(object o)
    {
        // A null input yields null rather than an exception, and an object that is already an
        // AlgorithmIdentifier2 is returned as it is, not wrapped again.
        if (o == null)
            return null;

        AlgorithmIdentifier2 ret = o as AlgorithmIdentifier2;
        if (ret != null)
            return ret;

        return new AlgorithmIdentifier2(ValueList2.GetInstance(o));
    }

    public static AlgorithmIdentifier2 FromTagged(ValueSource2 o, bool explicitTagging)
    {
        return new AlgorithmIdentifier2(ValueList2.GetInstance(o, explicitTagging));
    }

    public static AlgorithmIdentifier2 FromOptional(ValueSource2 o, bool explicitTagging)
    {
        return new AlgorithmIdentifier2(ValueList2.GetOptional(o, explicitTagging));
    }

    public ContainerData GetAlgorithm()
    {
        return algorithm;
    }

    public KeyInfo GetParameters()
    {
        return keyInfo;
    }

    public CategoryFilter GetExtraData()
    {
        return filter;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList coll = new ItemList(4);
        // The two required values come first; the optional filter and extras follow under tags 0
        // and 1, so this order sets their positions in the output.
        coll.Add(algorithm, keyInfo);

        coll.Add(true, 0, filter);                
        coll.Add(true, 1, extras);

        return new ItemList2(coll);
    }
}
