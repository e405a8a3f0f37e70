/*
 * Encodes a header block together with an optional list of entries as one value collection. The
 * number and header-block constructors fill only the store. The tfm constructors set the store to
 * EmptyStore and wrap any given items as entries. The static From methods convert an object or a
 * stream through ArgumentList before wrapping it, and zip() writes the store first, followed by
 * the entries when they exist.
 */
using System;

internal sealed class CertificateCollection : NodeBase2
{
    private readonly HeaderBlock store;
    private readonly ArgumentList entries;
    public static readonly HeaderBlock DefaultStore = HeaderBlock.ewhb;
    public static readonly HeaderBlock EmptyStore = HeaderBlock.ewhc;

    public CertificateCollection(BigNumber value)
        : this(new HeaderBlock(value))
    {
    }

    public CertificateCollection(HeaderBlock value)
    {
        store = value ?? throw new ArgumentNullException("thisUpdate");
    }

    /// <summary>
    /// A null item becomes a null array, so no entries are created and zip() emits the store alone.
    /// </summary>
    public CertificateCollection(tfm item)
        : this(item != null ? new tfm[] { item } : null)
    {
    }

    public CertificateCollection(tfm[] items)
    {
        store = EmptyStore;
        if (items != null)
        {
            NodeBase2[] nodes = items;
            entries = new ValueCollection2(nodes);
        }
    }

    public static CertificateCollection FromObject(object obj)
    {
        if (obj == null)
            return null;
        // An existing instance is returned as it is, not wrapped again.
        if (obj is CertificateCollection)
            return (CertificateCollection)obj;
        return new CertificateCollection(ArgumentList.amml(obj));
    }

    public static CertificateCollection FromCertificates(SourceStream source, bool explicitTagging)
    {
        return new CertificateCollection(ArgumentList.amml(source, explicitTagging));
    }

    public static CertificateCollection FromCertificatesFiltered(SourceStream source, bool explicitTagging)
    {
        return new CertificateCollection(ArgumentList.ammm(source, explicitTagging));
    }

    public HeaderBlock GetStore()
    {
        return store;
    }

    public override AsnObject zip()
    {
        return entries != null ? new ValueCollection2(store, entries) : new ValueCollection2(store);
    }
}
