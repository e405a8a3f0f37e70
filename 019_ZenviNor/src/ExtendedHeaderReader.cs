/*
 * Reads a geometry group record: a bounds box, then a 32-bit version, then a brush array read with
 * that version. The group replaces the caller's record, and the read always reports success.
 */
using System.IO;

internal sealed class ExtendedHeaderReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        GeometryGroup group = new GeometryGroup(record);
        group.SetHeader((GridBox)new QuadIntReader().ReadEntity(reader));
        group.SetVersion(reader.ReadUInt32());
        group.SetItems(RecordArrayReader.ReadBrushArray(group.GetVersion(), reader));
        record = group;
        return true;
    }
}
