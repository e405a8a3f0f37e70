/*
 * Wraps an algorithm identifier and a value, read from an existing instance, a parsed sequence or
 * a tagged source. It encodes them back as a DER sequence in that order.
 */
using System;

/// <summary>
/// A two-element ASN.1 sequence of an algorithm identifier and its value.
/// </summary>
internal sealed class NodeTuple : Asn1Encodable
{
    private readonly AlgorithmIdentifier2 mKey;
    private readonly Asn1Converter mValue;

    public NodeTuple(AlgorithmIdentifier2 key, Asn1Converter value)
    {
        // Both parts are required; a null for either throws ArgumentNullException.
        mKey = key ?? throw new ArgumentNullException(StringTable.Get(1245981209));
        mValue = value ?? throw new ArgumentNullException(StringTable.Get(1245981206));
    }

    private NodeTuple(Asn1Sequence sequence)
    {
        int count = sequence.Count;
        // Any sequence without exactly two elements is rejected, and the actual count is appended
        // to the message.
        if (count != 2)
        {
            throw new ArgumentException(StringTable.Get(1246002690) + count.ToString(), StringTable.Get(1245981187));
        }

        mKey = AlgorithmIdentifier2.GetInstance(sequence[0]);
        mValue = Asn1Converter.GetInstance(sequence[1]);
    }

    /// <summary>
    /// Null gives null, an existing NodeTuple is returned as it is, and anything else is read as a
    /// sequence.
    /// </summary>
    public static NodeTuple FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        NodeTuple tuple = obj as NodeTuple;
        if (tuple != null)
        {
            return tuple;
        }

        return new NodeTuple(Asn1Sequence.GetInstance(obj));
    }

    public static NodeTuple FromReader(Source2 source, bool isExplicit)
    {
        return new NodeTuple(Asn1Sequence.GetInstance(source, isExplicit));
    }

    public static NodeTuple FromSpan(Source2 source, bool isExplicit)
    {
        return new NodeTuple(Asn1Sequence.GetTaggedInstance(source, isExplicit));
    }

    public AlgorithmIdentifier2 GetKey()
    {
        return mKey;
    }

    public Asn1Converter GetValue()
    {
        return mValue;
    }

    public override Asn1Object ToAsn1Object()
    {
        return new DerSequence(mKey, mValue);
    }
}
