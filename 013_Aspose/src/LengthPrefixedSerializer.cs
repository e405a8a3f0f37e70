/*
 * Writes a metafile record as a fixed-size block. It records where the block starts, writes its
 * parts, then pads by however many bytes remain of the configured length.
 */
using System.IO;

internal sealed class LengthPrefixedSerializer : ComponentSerializer
{
    private readonly int length;
    internal LengthPrefixedSerializer(int length) : base() { this.length = length; }

    internal override void fUYiFd(RecordBase component, BinaryWriter writer)
    {
        MetafileRecord record = (MetafileRecord)(object)component;
        long start = writer.BaseStream.Position;
        HeaderWriter2.d(((Descriptor)record).d(), writer);
        writer.Write(record.d());
        new RecordWriter5().fUYiFd(record.lax(), writer);
        // Example: with length 40 and 28 bytes written since start, the padding serializer is
        // given 12.
        new PaddingSerializer(length - (int)(writer.BaseStream.Position - start)).fUYiFd(record.lay(), writer);
    }
}
