/*
 * Builds an archive reader either from a position holder or from a tagged source stream, where the
 * tag decides which of two byte sources is read.
 */
using System;

internal sealed partial class ArchiveReader2 : NodeBase2, Asn1Tagged
{
    private readonly IPositionHolder holder;
    private readonly ByteSource2 primarySource;
    private readonly ByteSource2 secondarySource;

    private ArchiveReader2(SourceStream source)
    {
        // Tag 0 fills only the primary source and tag 1 fills only the secondary. Any other tag
        // throws, with the tag value appended to the message.
        switch (source.GetTag())
        {
            case 0:
                this.primarySource = ByteSource2.Read(source, true);

                break;
            case 1:
                this.secondarySource = ByteSource2.Read(source, true);

                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2077927192) + source.GetTag());
        }
    }

    public ArchiveReader2(IPositionHolder holder)
    {
        this.holder = holder;
    }

    public ArchiveReader2(ArchiveKind kind, byte[] data) : this((SourceStream)new CurveFactory((int)kind, (NodeBase2)ByteSequence.FromBytes(data)))
    {
    }
}
