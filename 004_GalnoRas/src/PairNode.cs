/*
 * Pairs an identifier with an optional sequence. It is built directly or parsed from a one- or
 * two-element sequence, and it encodes back as a DER sequence in that same order.
 */
using System;

/// <summary>
/// Encodable pair of an identifier and an optional sequence.
/// </summary>
internal sealed class PairNode : AsnEncodable
{
    private readonly ObjectIdentifier first;
    private readonly EncodableSequence second;

    private PairNode(EncodableSequence sequence)
    {
        // Only one or two elements are accepted: element 0 is the identifier, and an optional
        // element 1 is the sequence.
        if (sequence.GetCount() < 1 || sequence.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + sequence.GetCount());
        }

        first = ObjectIdentifier.FromObject(sequence[0]);
        if (sequence.GetCount() > 1)
        {
            second = EncodableSequence.FromObject(sequence[1]);
        }
    }

    public PairNode(ObjectIdentifier first)
    {
        this.first = first;
    }

    public PairNode(ObjectIdentifier first, EncodableSequence second)
    {
        this.first = first;
        this.second = second;
    }

    public static PairNode FromObject(object obj)
    {
        // Null and existing instances pass through unchanged; anything else is read as a sequence
        // first.
        if (obj == null || obj is PairNode)
        {
            return (PairNode)obj;
        }

        return new PairNode(EncodableSequence.FromObject(obj));
    }

    public ObjectIdentifier GetFirst()
    {
        return first;
    }

    public EncodableSequence GetSecond()
    {
        return second;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { first });
        // The second element is written only when present, mirroring the parse, which leaves it
        // null for a one-element sequence.
        if (second != null)
        {
            items.AddRange(new AsnEncodable[] { second });
        }

        return new DerSequence(items);
    }
}
