/*
 * Collects a digest algorithm identifier, a detached flag and keyed attributes through setters.
 * Build or BuildWithOptions then combines them with a caller's digest and an optional nonce into a
 * TimeStampRequest wrapped in a ContentInfoWrapper. The setters and AddAttribute calls must come
 * before Build, since it reads the fields as they are at that moment.
 */
using System;
using System.Collections;

/// <summary>
/// Builds a time-stamp request wrapped into content info.
/// </summary>
internal sealed class CmsSignedDataBuilder
{
    private ObjectIdentifier algorithmId;
    private DerBoolean detached;
    private IDictionary attributes = EnvironmentHelpers.NewHashtable();
    /// <summary>
    /// Keeps the order in which attribute keys were added, which the hashtable does not; a repeated
    /// oid replaces its stored value but is appended here a second time.
    /// </summary>
    private IList attributeOrder = EnvironmentHelpers.NewList();

    public CmsSignedDataBuilder()
    {
    }

    public void SetDigestAlgorithm(string oid)
    {
        algorithmId = new ObjectIdentifier(oid);
    }

    public void SetDetached(bool value)
    {
        detached = DerBoolean.GetInstance(value);
    }

    public void AddAttribute(string oid, bool critical, AsnEncodable value)
    {
        AddAttribute(oid, critical, value.GetBytes());
    }

    public void AddAttribute(string oid, bool critical, byte[] value)
    {
        ObjectIdentifier id = new ObjectIdentifier(oid);
        attributes[id] = new ScopeKey(critical, new BinaryPartWriter(value));
        attributeOrder.Add(id);
    }

    public ContentInfoWrapper Build(string digestAlgorithm, byte[] digest)
    {
        return BuildWithOptions(digestAlgorithm, digest, null);
    }

    public ContentInfoWrapper BuildWithOptions(string digestAlgorithm, byte[] digest, BigNumber nonce)
    {
        if (digestAlgorithm == null)
        {
            throw new ArgumentException("No digest algorithm specified");
        }
        ObjectIdentifier digestId = new ObjectIdentifier(digestAlgorithm);
        CssValueTerm algorithm = new CssValueTerm(digestId, EmptyBinaryBlock.Instance);
        MessageImprint imprint = new MessageImprint(algorithm, digest);
        Asn1Extension extensions = null;
        // Extensions stay null when no attribute was added, so no empty extension block is built.
        if (attributeOrder.Count != 0)
        {
            extensions = new Asn1Extension(attributeOrder, attributes);
        }
        // A null nonce is passed on as null; algorithmId and detached are likewise null if their
        // setters were never called.
        OctetStringWrapper nonceValue = nonce == null ? null : new OctetStringWrapper(nonce);
        return new ContentInfoWrapper(new TimeStampRequest(imprint, algorithmId, nonceValue, detached, extensions));
    }
}
