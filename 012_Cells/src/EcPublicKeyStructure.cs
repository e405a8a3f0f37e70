/*
 * Pairs an algorithm identifier with a blob of key bytes and converts to and from a two-element
 * DER sequence, algorithm first. Instances come either from the public constructors, which reject
 * null arguments, or from FromObject, which parses a sequence through the private constructor.
 */
using System;


internal sealed class EcPublicKeyStructure : SerializableBase
{
    private readonly Algorithm algorithm;

    private readonly BlobValue keyData;

    private EcPublicKeyStructure(ElementSet sequence)
    {
        if (sequence == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188335130));
        }

        // Exactly two elements are required, and the actual count is appended to the message.
        // Element 1 must already be a BlobValue, or the cast below throws InvalidCastException.
        if (sequence.Count() != 2)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188232360)
                + sequence.Count(), StringPool.Lookup(-188335125));
        }

        this.algorithm = Algorithm.CreateFromObject(sequence[0].GetIdentity());
        this.keyData = (BlobValue)sequence[1].GetIdentity();
    }

    public EcPublicKeyStructure(Algorithm algID, byte[] privateKey)
    {
        if (algID == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188335108));
        }
        if (privateKey == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188335167));
        }
        this.algorithm = algID;
        // The raw bytes are wrapped in an AsnOctetString and stored as the BlobValue that
        // GetPublicKeyBytes and GetIdentity read.
        this.keyData = new AsnOctetString(privateKey);
    }

    public EcPublicKeyStructure(Algorithm algID, BlobValue keyParameter)
    {
        if (algID == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188335158));
        }
        if (keyParameter == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188335137));
        }
        this.algorithm = algID;
        this.keyData = keyParameter;
    }

    /// <summary>
    /// Null maps to null and an existing instance is returned as is, so callers can pass either
    /// form; any other type throws, with its type name in the message.
    /// </summary>
    public static EcPublicKeyStructure FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is EcPublicKeyStructure v)
        {
            return v;
        }
        if (obj is ElementSet s)
        {
            return new EcPublicKeyStructure(s);
        }

        throw new System.ArgumentException(StringPool.Lookup(-188335200)
            + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188335205));
    }

    public Algorithm GetAlgorithm()
    {
        return this.algorithm;
    }

    public byte[] GetPublicKeyBytes()
    {
        return this.keyData.bjvb();
    }

    public override Asn1Object GetIdentity()
    {
        // The element order matches what the private constructor reads: the algorithm at index 0
        // and the key data at index 1.
        return new DerSequence(new SerializableBase[] { this.algorithm, this.keyData });
    }
}
