/*
 * Reads a four-int box, a uint, and then pen entries, and replaces the entry with the filled
 * segment set.
 */
using System.IO;

internal sealed class MediumRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey entry, Stream stream)
    {
        var binaryReader = new BinaryReader(stream);
        var segmentSet = new ComparableSegmentSet(entry);
        segmentSet.SetOwner((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        segmentSet.SetFlags(binaryReader.ReadUInt32());
        // The uint read just before is used as the number of pen entries to read.
        segmentSet.SetSegments(RecordArrayReader.ReadPenArray(segmentSet.GetFlags(), binaryReader));
        entry = segmentSet;
        return true;
    }
}
