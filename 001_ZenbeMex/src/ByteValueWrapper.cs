/// <summary>
/// Wraps the value that ByteSourceBase.bvvf builds from a byte array and exposes it as an
/// Asn1Encodable. ToPrimitive puts that value in a new DerSequence, or returns DerSequence.ahni
/// when the value is null. FromObject returns null for null, returns an existing wrapper unchanged,
/// and otherwise takes the bytes through Asn1Sequence.brye.
/// </summary>
internal sealed class ByteValueWrapper
    : Asn1Encodable
{
    private readonly Asn1Converter value;

    public ByteValueWrapper()
        : this((byte[])null)
    {
    }

    public ByteValueWrapper(byte[] data)
    {
        this.value = ByteSourceBase.bvvf(data);
    }

    public static ByteValueWrapper FromObject(object obj)
    {
        if (obj == null)
            return null;

        ByteValueWrapper wrapper = obj as ByteValueWrapper;
        if (wrapper != null)
            return wrapper;

        return new ByteValueWrapper(Asn1Sequence.brye(obj));
    }

    public static ByteValueWrapper FromReader(Source2 source, bool isExplicit)
    {
        return new ByteValueWrapper(Asn1Sequence.brye(source, isExplicit));
    }

    public static ByteValueWrapper FromReaderAlternate(Source2 source, bool isExplicit)
    {
        return new ByteValueWrapper(Asn1Sequence.bryf(source, isExplicit));
    }

    public Asn1Converter GetValue()
    {
        return value;
    }

    public byte[] GetBytes()
    {
        // The null-conditional call means a null value passes null on to bxfv instead of throwing.
        return ArrayComparer.bxfv(value?.egcf());
    }

    public override Asn1Object ToPrimitive()
    {
        if (value != null)
        {
            return new DerSequence((Asn1Encodable)value);
        }

        return DerSequence.ahni;
    }
}
