/*
 * Pairs a certificate chain with a non-public key. The chain comes either from a name resolved
 * through SourceFactory or directly, in which case its qualified name is derived. GetItemValue
 * returns the chain, while GetItemStream builds a new ReadDocumentSource on each call from the
 * stored name and key, with no random source.
 */
using System;

internal sealed class SourceLoader : IValueProvider
{
    private readonly CertificateChain mChain;

    private readonly string mChainName;

    private readonly CipherBase4 mKey;

    public SourceLoader(string chainName, CipherBase4 key)
    {
        if (chainName == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757355));

        if (key == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757374));

        // Both constructors reject null arguments and any key whose IsPublic() is true before
        // storing anything.
        if (key.IsPublic())
            throw new ArgumentException(StringTable2.Lookup(-2077757313), StringTable2.Lookup(-2077757296));

        mChain = SourceFactory.ResolveBinding(chainName);
        mChainName = chainName;
        mKey = key;
    }

    public SourceLoader(CertificateChain chain, CipherBase4 key)
    {
        if (chain == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757299));

        if (key == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757254));

        if (key.IsPublic())
            throw new ArgumentException(StringTable2.Lookup(-2077757313), StringTable2.Lookup(-2077757257));

        mChain = chain;
        mChainName = TypeNameFormatter3.GetQualifiedName(chain);
        mKey = key;
    }

    public object GetItemValue()
    {
        return mChain;
    }

    public IStreamSource<IBufferWriter2> GetItemStream()
    {
        return new ReadDocumentSource(EntryFactory.Create(mChainName, false, mKey, (RandomSource3)null));
    }
}
