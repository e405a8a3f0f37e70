/*
 * Holds an ASN.1 two-element sequence of a Blob followed by an AlgorithmId, parsed from sequences
 * and encoded back as a DerSequence in that same order.
 */
using System;

internal sealed class ItemPair : Asn1Encodable
{
    private readonly Blob first;

    private readonly AlgorithmId second;

    private ItemPair(Asn1Sequence sequence)
    {
        int count = sequence.Count;
        // A sequence that does not have exactly two elements throws ArgumentException, with the
        // actual count appended to the message.
        if (count != 2)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1246084713));
        }

        first = Blob.bixl(sequence[0]);
        second = AlgorithmId.dbxi(sequence[1]);
    }

    public ItemPair(Blob first, AlgorithmId second)
    {
        // Both parts are required, and a null for either throws ArgumentNullException.
        this.first = first ?? throw new ArgumentNullException(StringTable.cgza(1246084710));
        this.second = second ?? throw new ArgumentNullException(StringTable.cgza(1246084691));
    }

    public static ItemPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value is ItemPair pair)
        {
            return pair;
        }

        return new ItemPair(Asn1Sequence.brye(value));
    }

    public static ItemPair FromFlags(Source2 source, bool explicitly)
    {
        return new ItemPair(Asn1Sequence.brye(source, explicitly));
    }

    /// <summary>
    /// Unlike FromObject, a null argument throws here, and a value that Asn1Sequence.brye cannot
    /// turn into a sequence yields null instead of being parsed.
    /// </summary>
    public static ItemPair FromEncodable(Asn1Encodable value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246084680));
        }

        if (value is ItemPair pair)
        {
            return pair;
        }

        Asn1Sequence sequence = Asn1Sequence.brye(value);
        if (sequence != null)
        {
            return new ItemPair(sequence);
        }

        return null;
    }

    public static ItemPair FromAltFlags(Source2 source, bool explicitly)
    {
        return new ItemPair(Asn1Sequence.bryf(source, explicitly));
    }

    public Blob GetFirst()
    {
        return first;
    }

    public AlgorithmId GetSecond()
    {
        return second;
    }

    public override Asn1Object ToEncodable()
    {
        return new DerSequence(first, second);
    }
}
