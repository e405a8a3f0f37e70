/*
 * Holds a two-element ASN.1 pair made of a CssValueTerm and a DER bit string. The public
 * constructors wrap either an encodable value or raw bytes in the bit string. The factories
 * rebuild a pair from a tagged object or from any sequence-convertible object. GetContent writes
 * both fields back out as a DER sequence in the same order.
 */
using System;

internal sealed class KeyParameterPair2 : AsnEncodable
{
    private readonly CssValueTerm first;
    private readonly DerBitString second;


    public KeyParameterPair2(CssValueTerm first, AsnEncodable second)
    {
        this.second = new DerBitString(second);
        this.first = first;
    }


    public KeyParameterPair2(CssValueTerm first, byte[] second)
    {
        this.second = new DerBitString(second);
        this.first = first;
    }

    private KeyParameterPair2(EncodableSequence seq)
    {
        // Exactly two elements are required; a sequence of three throws, and the message includes
        // the count.
        if (seq.GetCount() != 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }

        this.first = CssValueTerm.CreateFromObject(seq[0]);
        this.second = DerBitString.GetInstance(seq[1]);
    }

    public static KeyParameterPair2 FromTaggedObject(Asn1TaggedObject obj, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public static KeyParameterPair2 FromObject(object obj)
    {
        // An existing instance is returned as it is, and null throws instead of returning null.
        if (obj is KeyParameterPair2)
        {
            return (KeyParameterPair2)obj;
        }

        if (obj != null)
        {
            return new KeyParameterPair2(EncodableSequence.FromObject(obj));
        }

        throw new ArgumentException("null object in factory", "obj");
    }

    public CssValueTerm GetFirst()
    {
        return first;
    }

    public PdfObject GetAlgorithmId()
    {
        return PdfObject.ReadFromBytes(second.GetBytes3());
    }

    public DerBitString GetSecond()
    {
        return second;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { first, second });
    }
}
