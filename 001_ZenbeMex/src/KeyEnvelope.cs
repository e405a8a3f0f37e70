internal sealed partial class KeyEnvelope : Asn1Encodable
{
    /// <summary>
    /// The integer given to the constructors is wrapped in an AlgorithmId, and GetLength reads it
    /// back through dbxm.
    /// </summary>
    private readonly AlgorithmId length;
    private readonly Asn1Converter firstValue;
    private readonly Asn1Converter secondValue;
    /// <summary>
    /// Optional, because the three-argument constructor passes null.
    /// </summary>
    private readonly xlh extensions;

    public KeyEnvelope(int length, byte[] first, byte[] second)
        : this(length, first, second, null)
    {
    }

    public KeyEnvelope(int length, byte[] first, byte[] second, xlh extensions)
    {
        this.length = new AlgorithmId(length);
        firstValue = ByteSourceBase.bvve(first);
        secondValue = ByteSourceBase.bvve(second);
        this.extensions = extensions;
    }

    /// <summary>
    /// Null gives null and an existing KeyEnvelope is returned as it is; any other value is
    /// converted with Asn1Sequence.brye and the envelope is built from that sequence.
    /// </summary>
    public static KeyEnvelope FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value is KeyEnvelope envelope)
        {
            return envelope;
        }

        return new KeyEnvelope(Asn1Sequence.brye(value));
    }

    public static KeyEnvelope FromFlags(Source2 source, bool explicitly)
    {
        return new KeyEnvelope(Asn1Sequence.brye(source, explicitly));
    }

    /// <summary>
    /// Same as FromFlags, except that the source is converted with bryf instead of brye.
    /// </summary>
    public static KeyEnvelope FromAltFlags(Source2 source, bool explicitly)
    {
        return new KeyEnvelope(Asn1Sequence.bryf(source, explicitly));
    }

    public byte[] GetSecondBytes()
    {
        return ArrayComparer.bxfv(this.secondValue.egcf());
    }

    public byte[] GetFirstBytes()
    {
        return ArrayComparer.bxfv(this.firstValue.egcf());
    }

    public xlh GetExtensions()
    {
        return extensions;
    }

    public int GetLength()
    {
        return length.dbxm();
    }

    public override Asn1Object ToEncodable()
    {
        // The encoding order is length, first and second, added together through acer, followed by
        // extensions, added separately through acet.
        var v = new Asn1Vector(4);
        v.acer(length, firstValue, secondValue);
        v.acet(extensions);
        return new DerSequence(v);
    }
}
