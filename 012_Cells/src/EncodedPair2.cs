/*
 * Holds an algorithm identifier with a byte payload and converts it to and from a two-element DER
 * sequence. Parsing and GetIdentity use the same order: algorithm first, then octet string.
 */
using System;

internal sealed class EncodedPair2 : SerializableBase
{
    private readonly Algorithm algorithm;
    private readonly byte[] data;

    /// <summary>
    /// Any count other than 2 throws ArgumentException. Element 1 must convert to an octet string.
    /// </summary>
    private EncodedPair2(ElementSet sequence)
    {
        if (sequence.Count() != 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188307251));
        }

        algorithm = Algorithm.cbac(sequence[0]);
        data = BlobValue.FromObject(sequence[1]).bjvb();
    }

    public EncodedPair2(Algorithm algorithm, byte[] data)
    {
        this.algorithm = algorithm;
        this.data = data;
    }

    /// <summary>
    /// Returns the same instance when given one and null for null. Any other object is parsed as a
    /// sequence.
    /// </summary>
    public static EncodedPair2 FromObject(object obj)
    {
        if (obj is EncodedPair2 result)
        {
            return result;
        }

        if (obj == null)
        {
            return null;
        }

        return new EncodedPair2(ElementSet.FromObject(obj));
    }

    public Algorithm GetKey()
    {
        return algorithm;
    }

    public byte[] GetData()
    {
        return data;
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[2] { algorithm, new AsnOctetString(data) });
    }
}
