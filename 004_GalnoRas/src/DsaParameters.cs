/*
 * Holds three big integers named prime, subprime and generator, wrapped as octet strings, and
 * converts them to and from an encodable sequence. Values come either straight from BigNumbers or
 * from an EncodableSequence, including one read from a tagged object by FromEncoded. GetContent
 * writes them back as a DER sequence in the same order, so decoding and encoding round-trip.
 */
using System;

internal sealed class DsaParameters
    : AsnEncodable
{
    internal readonly OctetStringWrapper Prime, Subprime, Generator;

    public DsaParameters(BigNumber p, BigNumber q, BigNumber g)
    {
        Prime = new OctetStringWrapper(p);
        Subprime = new OctetStringWrapper(q);
        Generator = new OctetStringWrapper(g);
    }

    private DsaParameters(EncodableSequence seq)
    {
        // The sequence must hold exactly p, q and g in that order, and any other count is rejected
        // before indexing.
        if (seq.GetCount() != 3)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }
        Prime = OctetStringWrapper.FromObject(seq[0]);
        Subprime = OctetStringWrapper.FromObject(seq[1]);
        Generator = OctetStringWrapper.FromObject(seq[2]);
    }

    public static DsaParameters FromEncoded(Asn1TaggedObject a, bool b)
    {
        return FromObject(EncodableSequence.FromParser(a, b));
    }

    public static DsaParameters FromObject(object a)
    {
        // Null passes through as null, and an existing instance is returned unchanged rather than
        // rebuilt.
        if (a == null || a is DsaParameters)
        {
            return (DsaParameters)a;
        }
        if (a is EncodableSequence)
        {
            return new DsaParameters((EncodableSequence)a);
        }
        throw new ArgumentException("Invalid DsaParameter: " + a.GetType().Name);
    }

    public BigNumber GetPrime() { return Prime.ToPositiveBigInteger(); }

    public BigNumber GetSubprime() { return Subprime.ToPositiveBigInteger(); }

    public BigNumber GetGenerator() { return Generator.ToPositiveBigInteger(); }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { this.Prime, this.Subprime, this.Generator });
    }
}
