/*
 * Pairs an algorithm identifier with a byte payload. An instance is read from a two-element
 * sequence and written back as a DER sequence holding the algorithm followed by the payload as an
 * octet string.
 */
using System;

internal sealed class EnvelopedData : SerializableBase
{
    private readonly byte[] payload;

    private readonly Algorithm algorithm;

    public EnvelopedData(Algorithm algorithm, byte[] payload)
    {
        this.payload = payload;
        this.algorithm = algorithm;
    }

    private EnvelopedData(ElementSet sequence)
    {
        // Any element count other than two is rejected. Element 0 is read as the algorithm and
        // element 1 as an octet blob.
        if (sequence.Count() != 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188230759),
                StringPool.Lookup(-188308622));
        }

        algorithm = Algorithm.cbac(sequence[0]);
        payload = BlobValue.FromObject(sequence[1]).bjvb();
    }

    public static EnvelopedData Create(Source source, bool isExplicit)
    {
        return Create((object)ElementSet.FromAsn1Object(source, isExplicit));
    }

    /// <summary>
    /// An existing instance is returned as is, and a sequence is parsed. Anything else throws an
    /// ArgumentException whose message includes the object's type name.
    /// </summary>
    public static EnvelopedData Create(object obj)
    {
        if (obj is EnvelopedData)
        {
            return (EnvelopedData)obj;
        }

        if (obj is ElementSet)
        {
            return new EnvelopedData((ElementSet)obj);
        }

        throw new
            ArgumentException(StringPool.Lookup(-188233160) +
                              StreamUtil.GetTypeName(obj), StringPool.Lookup(-188308665));
    }

    public Algorithm GetKeyInfo()
    {
        return algorithm;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[] { algorithm, new AsnOctetString(payload) });
    }
}
