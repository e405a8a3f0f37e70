/*
 * Builds an EntryRecord5 from the incoming FileCacheKey and fills it from the stream in a fixed
 * order. It reads one QuadIntReader entity, then two uint counts, then the indices and brush
 * records those counts size. The filled record replaces the caller's key through ref.
 */
using System.IO;

internal sealed class StreamLoaderExtended : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey _differenceObjs, Stream _stream)
    {
        BinaryReader binaryReader = new BinaryReader(_stream);
        EntryRecord5 record = new EntryRecord5(_differenceObjs);
        record.SetContext(new QuadIntReader().ReadEntity(binaryReader));
        record.SetWidth(binaryReader.ReadUInt32());
        record.SetHeight(binaryReader.ReadUInt32());
        // The first count sizes the index array and the second sizes the brush array, so both
        // counts must be read before either array.
        record.SetIndices(BinaryReadHelpers.ReadUInt32Array(record.GetWidth(), binaryReader));
        record.SetEntries(RecordArrayReader.ReadBrushArray(record.GetHeight(), binaryReader));
        _differenceObjs = record;
        return true;
    }
}
