/*
 * Reads a record in this order: a four-int box, two uint counts, an array of that many uints, and
 * an array of that many pen entries. It then replaces the entry with the result.
 */
using System.IO;

internal sealed class LongRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey entry, Stream stream)
    {
        var binaryReader = new BinaryReader(stream);
        var valueKey = new ValueKey2(entry);
        valueKey.SetHeader((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        valueKey.SetOffsetX(binaryReader.ReadUInt32());
        valueKey.SetOffsetY(binaryReader.ReadUInt32());
        // Both counts are read before either array. The first count sizes the index array and the
        // second sizes the pen array.
        valueKey.SetIndices(BinaryReadHelpers.ReadUInt32Array(valueKey.GetOffsetX(), binaryReader));
        valueKey.SetEntries(RecordArrayReader.ReadPenArray(valueKey.GetOffsetY(), binaryReader));
        entry = valueKey;
        return true;
    }
}
