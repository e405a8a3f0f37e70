/*
 * ASN.1 structure that pairs a bit-string seed with a pgen counter, the layout of Diffie-Hellman
 * domain validation parameters. It can be built from the two values, or from a two-element
 * sequence through FromObject or Read. GetContent writes the pair back as a DER sequence, seed
 * first and counter second.
 */
using System;

internal sealed class DhValidationParams : AsnEncodable
{
    private readonly DerBitString seed;
    private readonly OctetStringWrapper pgenCounter;

    public DhValidationParams(DerBitString seed, OctetStringWrapper pgenCounter)
    {
        if (seed == null)
        {
            throw new ArgumentNullException("seed");
        }
        if (pgenCounter == null)
        {
            throw new ArgumentNullException("pgenCounter");
        }
        this.seed = seed;
        this.pgenCounter = pgenCounter;
    }

    /// <summary>
    /// Requires exactly two elements. Element 0 is read as the seed and element 1 as the counter,
    /// the same order that GetContent writes.
    /// </summary>
    private DhValidationParams(EncodableSequence sequence)
    {
        if (sequence.GetCount() != 2)
        {
            throw new ArgumentException("Bad sequence size: " + sequence.GetCount(), "seq");
        }
        seed = DerBitString.GetInstance((object)sequence[0]);
        pgenCounter = OctetStringWrapper.FromObject((object)sequence[1]);
    }

    public static DhValidationParams Read(Asn1TaggedObject obj, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public static DhValidationParams FromObject(object obj)
    {
        // Null and existing instances pass through unchanged, so FromObject(null) returns null
        // instead of throwing. Any type other than a sequence throws ArgumentException.
        if (obj == null || obj is DhValidationParams)
        {
            return (DhValidationParams)obj;
        }
        if (obj is EncodableSequence)
        {
            return new DhValidationParams((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid DHValidationParms: " + obj.GetType().FullName, "obj");
    }

    public DerBitString Seed()
    {
        return seed;
    }

    public OctetStringWrapper PgenCounter()
    {
        return pgenCounter;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[2];
        elements[0] = seed;
        elements[1] = pgenCounter;
        return new DerSequence(elements);
    }
}
