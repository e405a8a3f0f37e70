/*
 * Holds content either as a byte sequence or as a content provider and serves its bounds, bytes
 * and storage from whichever one the constructor set. Each constructor sets only one of the two
 * fields, and every accessor uses the provider's result when a provider is present. Wrap turns any
 * node into a wrapper: it returns an existing wrapper as is, otherwise tries a byte source and
 * then a provider.
 */
using System;

/// <summary>
/// Wraps content given either as raw bytes or by a content provider.
/// </summary>
internal sealed class ContentWrapper : NodeBase2, Asn1Tagged
{
    public ContentWrapper(byte[] bytes)
    {
        mBytes = ByteSequence.FromBytes(bytes);
    }

    public ContentWrapper(ByteSource2 bytes)
    {
        // A null source is rejected here, so a wrapper built this way always has mBytes set and
        // mProvider null.
        mBytes = bytes ?? throw new ArgumentNullException(StringTable2.Lookup(-2077921997));
    }

    public ContentWrapper(ContentProvider2 provider)
    {
        mProvider = provider ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922008));
    }

    public static ContentWrapper Wrap(NodeBase2 node)
    {
        if (node == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077922011));

        ContentWrapper wrapper = node as ContentWrapper;
        if (wrapper != null)
            return wrapper;

        ByteSource2 bytes = ByteSource2.FromNode(node);
        if (bytes != null)
            return new ContentWrapper(bytes);

        ContentProvider2 provider = ContentProvider2.FromNode(node);
        if (provider != null)
            return new ContentWrapper(provider);

        // Reached when the node is neither a wrapper nor convertible to a byte source or provider.
        return null;
    }

    public CertificateChain GetBounds()
    {
        // Without a provider, each call builds a new chain with BoolKinds.Default rather than
        // sharing one.
        return mProvider?.GetCertificateChain() ?? new CertificateChain(BoolKinds.Default);
    }

    public byte[] GetBytes()
    {
        return mProvider?.GetEncoded() ?? mBytes.GetOctets();
    }

    public override AsnObject GetStorage()
    {
        return mProvider?.GetStorage() ?? mBytes;
    }

    private readonly ByteSource2 mBytes;
    private readonly ContentProvider2 mProvider;
}
