/*
 * Holds the fields of a domain parameter sequence and turns them back into one. The factory
 * methods return an existing instance as it is, or build one from a sequence read from a generic
 * or tagged object. GetDataHandle writes version, prime and curve, then the optional seed and
 * cofactor as tagged items, then order.
 */
using System;

/// <summary>
/// Holds domain parameters that are encoded as a sequence.
/// </summary>
internal sealed partial class DomainParameters : DocumentHandleBase
{
    private readonly IntegerValue mVersion;
    private readonly AlgorithmParameters mPrime;
    private readonly ReferenceRange mCurve;
    private readonly AlgorithmParameters mSeed;
    private readonly AlgorithmParameters mCofactor;
    private readonly AlgorithmParameters mOrder;

    public DomainParameters(IntegerValue version,
        AlgorithmParameters prime,
        ReferenceRange curve,
        AlgorithmParameters seed,
        AlgorithmParameters cofactor,
        AlgorithmParameters order)
    {
        // Version, prime, curve and order are required and throw ArgumentNullException when null;
        // seed and cofactor may be null.
        this.mVersion = version ?? throw new ArgumentNullException(StringTable.GetString(1245979272));
        this.mPrime = prime ?? throw new ArgumentNullException(StringTable.GetString(1245979269));
        this.mCurve = curve ?? throw new ArgumentNullException(StringTable.GetString(1245979250));
        this.mSeed = seed;
        this.mCofactor = cofactor;
        this.mOrder = order ?? throw new ArgumentNullException(StringTable.GetString(1245979247));
    }

    /// <summary>
    /// Null gives null, and an existing instance is returned unchanged; any other object is read as
    /// a sequence through ValueList2.GetInstance.
    /// </summary>
    public static DomainParameters FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        DomainParameters parameters = obj as DomainParameters;
        if (parameters != null)
        {
            return parameters;
        }

        return new DomainParameters(ValueList2.GetInstance(obj));
    }

    /// <summary>
    /// Reads the sequence from a tagged object, passing the explicitly flag to
    /// ValueList2.GetInstance unchanged.
    /// </summary>
    public static DomainParameters FromAsn1Sequence(ValueSource2 tagObj, bool explicitly)
    {
        return new DomainParameters(ValueList2.GetInstance(tagObj, explicitly));
    }

    /// <summary>
    /// Same as FromAsn1Sequence except that the sequence is read through ValueList2.GetTagged.
    /// </summary>
    public static DomainParameters FromDerSequence(ValueSource2 tagObj, bool isExplicit)
    {
        return new DomainParameters(ValueList2.GetTagged(tagObj, isExplicit));
    }

    public IntegerValue GetVersion()
    {
        return mVersion;
    }

    public AlgorithmParameters GetPrime()
    {
        return mPrime;
    }

    public ReferenceRange GetCurve()
    {
        return mCurve;
    }

    public AlgorithmParameters GetSeed()
    {
        return mSeed;
    }

    public AlgorithmParameters GetCofactor()
    {
        return mCofactor;
    }

    public AlgorithmParameters GetOrder()
    {
        return mOrder;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList v = new ItemList(6);
        v.AddAll(new DocumentHandleBase[] { mVersion, mPrime, mCurve });
        // Seed and cofactor sit between curve and order under tags 0 and 1, so a reader can tell
        // them apart when either is omitted.
        v.AddOptionalTagged(false, 0, mSeed);
        v.AddOptionalTagged(false, 1, mCofactor);
        v.Add(mOrder);

        return new FlatNodes(v);
    }
}
