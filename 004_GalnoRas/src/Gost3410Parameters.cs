using System;

/// <remarks>
/// GOST 34.10 parameter set.
/// <pre>
///      Gost3410ParamSetParameters ::= SEQUENCE {
///        keySize INTEGER,
///        p INTEGER,
///        q INTEGER,
///        a INTEGER }
/// </pre>
/// </remarks>
internal sealed class Gost3410Parameters : AsnEncodable
{
    private readonly int m_keySize;
    private readonly OctetStringWrapper m_p;
    private readonly OctetStringWrapper m_q;
    private readonly OctetStringWrapper m_a;

    public Gost3410Parameters(int keySize, BigNumber p, BigNumber q, BigNumber a)
    {
        this.m_keySize = keySize;
        this.m_p = new OctetStringWrapper(p);
        this.m_q = new OctetStringWrapper(q);
        this.m_a = new OctetStringWrapper(a);
    }

    private Gost3410Parameters(EncodableSequence seq)
    {
        // Exactly four elements are required, in the order keySize, p, q, a.
        if (seq.GetCount() != 4)
            throw new ArgumentException("Wrong number of elements in sequence", "seq");

        // The key size is read as an integer, while p, q and a stay in their wrapped form.
        this.m_keySize = OctetStringWrapper.FromObject(seq[0]).ToBigInteger().IntValue();
        this.m_p = OctetStringWrapper.FromObject(seq[1]);
        this.m_q = OctetStringWrapper.FromObject(seq[2]);
        this.m_a = OctetStringWrapper.FromObject(seq[3]);
    }

    /// <param name="obj">The tagged object to parse.</param>
    /// <param name="explicitly">Whether the tagging is explicit.</param>
    /// <returns>The parsed result.</returns>
    public static Gost3410Parameters GetInstance(Asn1TaggedObject obj, bool explicitly)
    {
        // The tagged object is unwrapped into a sequence and then parsed by the object overload.
        return GetInstance(EncodableSequence.FromParser(obj, explicitly));
    }

    /// <param name="obj">The object to parse.</param>
    /// <returns>The parsed result, or null for null input.</returns>
    /// <exception cref="ArgumentException">
    /// If the given object cannot be interpreted as <see cref="Gost3410Parameters"/>.
    /// </exception>
    public static Gost3410Parameters GetInstance(object obj)
    {
        // Null input returns null, and an existing instance is returned as is without copying.
        if (obj == null || obj is Gost3410Parameters)
            return (Gost3410Parameters)obj;
        if (obj is EncodableSequence)
            return new Gost3410Parameters((EncodableSequence)obj);
        // Any other type is rejected, and the message names the type.
        throw new ArgumentException("Invalid GOST3410Parameter: " + obj.GetType().Name);
    }

    /// <returns>Return key size of Gost Parameter set.</returns>
    public int GetVersion()
    {
        return this.m_keySize;
    }

    /// <returns>Return p parameter of Gost Parameter set.</returns>
    public BigNumber GetPrime()
    {
        // The getters return the positive interpretation of the stored numbers.
        return this.m_p.ToPositiveBigInteger();
    }

    /// <returns>Return q parameter of Gost Parameter set.</returns>
    public BigNumber GetSubgroupOrder()
    {
        return this.m_q.ToPositiveBigInteger();
    }

    /// <returns>Return a parameter of Gost Parameter set.</returns>
    public BigNumber GetGenerator()
    {
        return this.m_a.ToPositiveBigInteger();
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] v = new AsnEncodable[4];
        // The encoding order must match the parsing order in the sequence constructor, so that
        // encoding and parsing round-trip.
        v[0] = new OctetStringWrapper(this.m_keySize);
        v[1] = this.m_p;
        v[2] = this.m_q;
        v[3] = this.m_a;

        return new DerSequence(v);
    }
}
