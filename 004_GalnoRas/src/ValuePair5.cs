/*
 * Pairs a CssValueTerm with a DerBitString as a two-element ASN.1 sequence. The pair is read from
 * an EncodableSequence and written back by GetContent as a DerSequence in the same order.
 */
using System;

internal sealed class ValuePair5 : AsnEncodable
{
    private readonly CssValueTerm _first;
    private readonly DerBitString _second;

    private ValuePair5(EncodableSequence sequence)
    {
        // Indexes 0 and 1 are read without a length check.
        _first = CssValueTerm.CreateFromObject(sequence[0]);
        _second = DerBitString.GetInstance((object)sequence[1]);
    }

    public ValuePair5(CssValueTerm first, DerBitString second)
    {
        _first = first;
        _second = second;
    }

    public static ValuePair5 FromObject(object obj)
    {
        if (obj is ValuePair5)
            return (ValuePair5)obj;

        if (obj is EncodableSequence)
            return new ValuePair5((EncodableSequence)obj);

        // A null obj fails both type tests and reaches obj.GetType(), which throws
        // NullReferenceException.
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public static ValuePair5 FromObject(Asn1TaggedObject obj, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public CssValueTerm GetFirst()
    {
        return _first;
    }

    public DerBitString GetSecond()
    {
        return _second;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[2];
        elements[0] = _first;
        elements[1] = _second;
        return new DerSequence(elements);
    }
}
