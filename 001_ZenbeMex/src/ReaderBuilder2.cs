/*
 * Collects the parts of a SectionDataAccessor. WithStream, WithBuffer and WithFile each wrap their
 * input in EncryptedKeyInfo2 and EncryptionInfo2 as the source, and WithKey wraps bytes as the
 * destination. Build then bundles both, plus the constructor arguments, into a DocumentPair. Each
 * setter returns the builder, so calls can be chained.
 */
using System;

internal sealed class ReaderBuilder2
{
    private readonly HeaderBlock compactLinksProvider;
    private readonly ContainerWrapper info;
    private EncryptionInfo2 source;
    private ByteSource2 destination;

    public ReaderBuilder2(HeaderBlock compactLinksProvider, ContainerWrapper info)
    {
        this.compactLinksProvider = compactLinksProvider;
        this.info = info;
    }

    public ReaderBuilder2 WithStream(ContentItem2 content)
    {
        // The three source methods share this check, so only one of them can be called per
        // builder; a second call of any of them throws.
        if (source != null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077993658));
        }
        OptionalTag buffer = new OptionalTag(content.GetStructure());
        source = new EncryptionInfo2(new EncryptedKeyInfo2(buffer));
        return this;
    }

    public ReaderBuilder2 WithBuffer(OptionalTag buffer)
    {
        if (source != null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077993658));
        }
        source = new EncryptionInfo2(new EncryptedKeyInfo2(buffer));
        return this;
    }

    public ReaderBuilder2 WithFile(PartReader content)
    {
        if (source != null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077993658));
        }
        EncryptedKeyInfo2 ds = new EncryptedKeyInfo2(new DataSourceWrapper(content.epbp()));
        source = new EncryptionInfo2(ds);
        return this;
    }

    public ReaderBuilder2 WithKey(byte[] content)
    {
        if (destination != null)
        {
            // The key can also be set only once per builder.
            throw new InvalidOperationException(StringTable2.Lookup(-2077993572));
        }
        destination = ByteSequence.FromBytes(content);
        return this;
    }

    public SectionDataAccessor Build()
    {
        // Build checks nothing, so a source or key never set reaches DocumentPair as null.
        // Repeated calls create accessors that share the same source and key objects.
        DocumentPair state = new DocumentPair(compactLinksProvider, info, source, destination);
        return new SectionDataAccessor(state);
    }
}
