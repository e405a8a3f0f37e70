/*
 * Holds six domain values as octet-string wrappers and converts them to and from an ASN.1
 * sequence. One constructor wraps numbers and an int directly; the other reads a six-element
 * sequence by position, and FromEncoded and FromObject route tagged objects and sequences to it.
 * GetContent writes the values back as a DER sequence in the same positions the sequence
 * constructor reads, so decoding then encoding keeps the order prime, subgroup, generator,
 * cofactor, variant, extra.
 */
using System;

internal sealed class Gost3410Parameters3 : AsnEncodable
{
    internal readonly OctetStringWrapper Generator;
    internal readonly OctetStringWrapper Cofactor;
    internal readonly OctetStringWrapper Prime;
    internal readonly OctetStringWrapper Subgroup;
    internal readonly OctetStringWrapper Variant;
    internal readonly OctetStringWrapper Extra;

    public Gost3410Parameters3(
        BigNumber prime,
        BigNumber subgroup,
        BigNumber generator,
        BigNumber cofactor,
        int variant,
        BigNumber extra)
    {
        Prime = new OctetStringWrapper(prime);
        Subgroup = new OctetStringWrapper(subgroup);
        Generator = new OctetStringWrapper(generator);
        Cofactor = new OctetStringWrapper(cofactor);
        Variant = new OctetStringWrapper(variant);
        Extra = new OctetStringWrapper(extra);
    }

    public Gost3410Parameters3(
        EncodableSequence seq)
    {
        // Exactly six elements are required; a shorter or longer sequence throws before any
        // element is read.
        if (seq.GetCount() != 6)
        {
            throw new ArgumentException("Wrong number of elements in sequence", "seq");
        }

        Prime = OctetStringWrapper.FromObject(seq[0]);
        Subgroup = OctetStringWrapper.FromObject(seq[1]);
        Generator = OctetStringWrapper.FromObject(seq[2]);
        Cofactor = OctetStringWrapper.FromObject(seq[3]);
        Variant = OctetStringWrapper.FromObject(seq[4]);
        Extra = OctetStringWrapper.FromObject(seq[5]);
    }

    public static Gost3410Parameters3 FromEncoded(
        Asn1TaggedObject obj,
        bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public static Gost3410Parameters3 FromObject(
        object obj)
    {
        // Null passes through as null, and an existing instance is returned as is rather than
        // rebuilt.
        if (obj == null || obj is Gost3410Parameters3)
        {
            return (Gost3410Parameters3)obj;
        }

        if (obj is EncodableSequence)
        {
            return new Gost3410Parameters3((EncodableSequence)obj);
        }

        throw new ArgumentException("Invalid GOST3410Parameter: " + obj.GetType().Name);
    }

    /// <summary>
    /// Only generator, cofactor and prime have getters here, each decoded as a positive number.
    /// </summary>
    public BigNumber GetGenerator()
    {
        return Generator.ToPositiveBigInteger();
    }

    public BigNumber GetCofactor()
    {
        return Cofactor.ToPositiveBigInteger();
    }

    public BigNumber GetPrime()
    {
        return Prime.ToPositiveBigInteger();
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[]
        {
            Prime,
            Subgroup,
            Generator,
            Cofactor,
            Variant,
            Extra
        });
    }
}
