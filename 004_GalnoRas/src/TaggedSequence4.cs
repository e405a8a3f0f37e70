/*
 * Wraps a two-element encodable sequence as an identifier octet string followed by a nested item
 * sequence. FromObject returns an existing instance as is, parses an EncodableSequence by position
 * and rejects anything else. GetContent re-encodes both parts as a DER sequence in the same order.
 */
using System;

internal sealed class TaggedSequence4 : AsnEncodable
{
    private readonly OctetStringWrapper identifier;
    private readonly EncodableSequence items;

    /// <summary>
    /// Reads element 0 as the identifier and element 1 as the items, so the sequence needs at least
    /// two elements.
    /// </summary>
    private TaggedSequence4(EncodableSequence sequence)
    {
        identifier = OctetStringWrapper.FromObject(sequence[0]);
        items = EncodableSequence.FromObject(sequence[1]);
    }

    public static TaggedSequence4 FromObject(object obj)
    {
        if (obj is TaggedSequence4)
        {
            return (TaggedSequence4)obj;
        }
        if (obj is EncodableSequence)
        {
            return new TaggedSequence4((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public OctetStringWrapper Identifier()
    {
        return identifier;
    }

    /// <summary>
    /// Returns null when items is null; otherwise converts each item in order with
    /// CallExpression2.Create, one array slot per item.
    /// </summary>
    public CallExpression2[] ToItemArray()
    {
        if (items == null)
        {
            return null;
        }
        CallExpression2[] result = new CallExpression2[items.GetCount()];
        for (int i = 0; i != result.Length; i++)
        {
            result[i] = CallExpression2.Create(items[i]);
        }
        return result;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { identifier, items });
    }
}
