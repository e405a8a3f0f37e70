/*
 * Wraps a CertificateChain as a node and converts it to an ASN object through the chain's
 * ToContentInfo. Holders come from an existing chain, from a key and optional value, or from
 * sources and tagged maps that CertificateChain's own wrapping methods parse.
 */
using System;

/// <summary>
/// Holds a certificate chain.
/// </summary>
internal sealed class CertificateHolder : NodeBase2
{
    private readonly CertificateChain mChain;

    public CertificateHolder(CertificateChain chain)
    {
        // A null chain throws here, so GetHolder and ToAsnObject use mChain without checks.
        mChain = chain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951753));
    }

    public CertificateHolder(ResourceKey2 key) : this(key, (NodeBase2)null)
    {
    }

    public CertificateHolder(ResourceKey2 key, NodeBase2 value)
    {
        mChain = new CertificateChain(key, value);
    }

    /// <summary>
    /// Null input gives null rather than an error, and an existing holder is returned as is instead
    /// of being wrapped again.
    /// </summary>
    public static CertificateHolder GetInstance(object obj)
    {
        if (obj == null)
            return null;

        CertificateHolder holder = obj as CertificateHolder;
        if (holder != null)
            return holder;

        return new CertificateHolder(CertificateChain.Wrap(obj));
    }

    public static CertificateHolder CreateWithFlag(SourceStream source, bool isExplicit)
    {
        return new CertificateHolder(CertificateChain.WrapWithFlag(source, isExplicit));
    }

    public static CertificateHolder CreateAlternate(SourceStream source, bool isExplicit)
    {
        return new CertificateHolder(CertificateChain.WrapWithOptions(source, isExplicit));
    }

    public static CertificateHolder CreateFromTagged(OrderedMap2 map)
    {
        return GetInstance((object)OrderedMap2.LookupEntry(map, OrderedMap2.ConstantKey34));
    }

    public CertificateChain GetHolder()
    {
        return mChain;
    }

    public override AsnObject ToAsnObject()
    {
        return mChain.ToContentInfo();
    }
}
