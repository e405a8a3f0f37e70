/// <summary>
/// Wraps an ASN.1 sequence.
/// </summary>
internal sealed class WrapperSequence : Asn1Encodable
{
    private readonly Asn1Sequence mSequence;

    /// <summary>
    /// Stores the given sequence reference as it is.
    /// </summary>
    private WrapperSequence(Asn1Sequence sequence)
    {
        mSequence = sequence;
    }

    public WrapperSequence(EncodableVector vector)
    {
        // Builds a DER sequence from the vector's items.
        mSequence = new DerSequence((Asn1Encodable) vector);
    }

    public WrapperSequence(EncodableItem[] items)
        : this(new EncodableVector(items))
    {
    }

    public static WrapperSequence FromObject(object obj)
    {
        // Null yields null, an existing wrapper is returned unchanged, and anything else is handed
        // to Asn1Sequence.GetInstance, which decides what it accepts.
        if (obj == null)
        {
            return null;
        }
        WrapperSequence wrapper = obj as WrapperSequence;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new WrapperSequence(Asn1Sequence.GetInstance(obj));
    }

    public static WrapperSequence FromTaggedObject(Source2 obj, bool isExplicit)
    {
        return new WrapperSequence(Asn1Sequence.GetInstance(obj, isExplicit));
    }

    public static WrapperSequence FromExplicitObject(Source2 obj, bool isExplicit)
    {
        return new WrapperSequence(Asn1Sequence.GetExplicitInstance(obj, isExplicit));
    }

    /// <summary>
    /// Returns the wrapped sequence itself, so encoding the wrapper encodes that sequence
    /// unchanged.
    /// </summary>
    public override Asn1Object ToPrimitive()
    {
        return mSequence;
    }
}
