/*
 * Models a sequence of two DerOctets2 items that may be preceded by a leading CssValueTerm.
 * FromObject passes instances through or parses an EncodableSequence, and GetContent rebuilds a
 * DER sequence in the same order.
 */
using System;

internal sealed class OptionalPairSequence : AsnEncodable
{
    private readonly CssValueTerm leading;
    private readonly DerOctets2 first;
    private readonly DerOctets2 second;

    private OptionalPairSequence(EncodableSequence sequence)
    {
        int index = 0;
        // With 3 items, indices 0, 1 and 2 become leading, first and second. With 2 items, first
        // and second take indices 0 and 1 and leading stays null.
        if (sequence.GetCount() == 3)
        {
            leading = CssValueTerm.CreateFromObject(sequence[index++]);
        }

        first = DerOctets2.GetInstance(sequence[index++]);
        second = DerOctets2.GetInstance(sequence[index]);
    }

    public static OptionalPairSequence FromObject(object obj)
    {
        if (obj is OptionalPairSequence)
        {
            return (OptionalPairSequence)obj;
        }

        if (obj is EncodableSequence)
        {
            return new OptionalPairSequence((EncodableSequence)obj);
        }

        // A null argument fails both type tests and reaches obj.GetType(), which throws
        // NullReferenceException instead of this ArgumentException.
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public CssValueTerm GetLeading()
    {
        return leading;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);
        items.AddRangeNonNull(new AsnEncodable[] { leading });
        items.AddRange(new AsnEncodable[] { first });
        items.AddRange(new AsnEncodable[] { second });
        return new DerSequence(items);
    }
}
