/*
 * Reads a section from a stream: a grid-box header, a 32-bit value, then a brush array read with
 * that value. The result replaces the key.
 */
using System.IO;

internal sealed class PackedStreamReader : FrameReader
{
    internal override bool TryReadFrame(
        ref FileCacheKey key,
        Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        SectionRecord2 section = new SectionRecord2(key);
        section.SetHeader((GridBox)new QuadIntReader().ReadEntity(reader));
        section.SetChecksum(reader.ReadUInt32());
        // The value read just before is passed as the first argument to the brush-array reader.
        section.SetEntries(RecordArrayReader.ReadBrushArray(section.GetChecksum(), reader));
        key = section;
        return true;
    }
}
