/*
 * Pairs an object identifier with one other encodable value, built either from a two-element
 * sequence or from both values directly. Its content is a DER sequence of exactly those two items,
 * in the same order.
 */
using System;

internal sealed class PairSequence3 : AsnEncodable
{
    private ObjectIdentifier first;
    private AsnEncodable second;

    public PairSequence3(EncodableSequence sequence)
    {
        // Element 0 must be an object identifier or the cast throws, and any elements after index
        // 1 are ignored.
        first = (ObjectIdentifier)sequence[0];
        second = sequence[1];
    }

    public PairSequence3(ObjectIdentifier first, AsnEncodable second)
    {
        this.first = first;
        this.second = second;
    }

    public static PairSequence3 FromObject(object obj)
    {
        // Null and existing instances are returned as they are, a sequence is wrapped, and any
        // other type throws ArgumentException.
        if (obj == null || obj is PairSequence3)
        {
            return (PairSequence3)obj;
        }

        if (obj is EncodableSequence)
        {
            return new PairSequence3((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public ObjectIdentifier GetFirst()
    {
        return first;
    }

    public AsnEncodable GetSecond()
    {
        return second;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[2];
        items[0] = first;
        items[1] = second;
        return new DerSequence(items);
    }
}
