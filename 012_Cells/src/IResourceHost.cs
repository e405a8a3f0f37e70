/*
 * Holds four values that map one-to-one onto an ASN.1 sequence: FromObject parses an ElementSet by
 * position and GetIdentity writes a DerSequence back in the same order, algorithmId, digest,
 * policyId, extensions.
 */
using System;

internal sealed class IResourceHost : SerializableBase
{
    private BlobValue algorithmId;
    private Algorithm digest;
    private Header policyId;
    private Algorithm extensions;

    private IResourceHost(ElementSet sequence)
    {
        // The sequence must hold at least four elements, read by position with no check on count.
        this.algorithmId = BlobValue.FromObject(sequence[0]);
        this.digest = Algorithm.cbac(sequence[1]);
        this.policyId = Header.abwv(sequence[2]);
        this.extensions = Algorithm.cbac(sequence[3]);
    }

    public IResourceHost(BlobValue algorithmId, Algorithm digest, Header policyId, Algorithm extensions)
    {
        this.algorithmId = algorithmId;
        this.digest = digest;
        this.policyId = policyId;
        this.extensions = extensions;
    }

    public static IResourceHost FromObject(object obj)
    {
        // An existing instance is returned as the same reference, not copied; any input that is
        // not an ElementSet, null included, reaches the ArgumentException.
        if (obj is IResourceHost)
        {
            return (IResourceHost)obj;
        }

        if (obj is ElementSet)
        {
            return new IResourceHost((ElementSet)obj);
        }

        throw new ArgumentException("illegal object in getInstance: " + StreamUtil.GetTypeName(obj), "obj");
    }

    public BlobValue GetAlgorithmId()
    {
        return this.algorithmId;
    }

    public Algorithm GetDigest()
    {
        return this.digest;
    }

    public Header GetPolicyId()
    {
        return this.policyId;
    }

    public Algorithm GetExtensions()
    {
        return this.extensions;
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(
            new SerializableBase[]
            {
                this.algorithmId,
                this.digest,
                this.policyId,
                this.extensions
            });
    }
}
