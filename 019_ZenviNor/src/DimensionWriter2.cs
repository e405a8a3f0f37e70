/*
 * Writes a region record as its handle, through a FrameSerializer, followed by its rectangle
 * array.
 */
using System.IO;

internal sealed class DimensionWriter2 : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter a, RecordBase7 b)
    {
        var obj = (RegionData) b;
        new FrameSerializer().WriteBinary(a, obj.GetRegionHandle());
        ArrayWriters.WriteUsfArray(a, obj.GetRectangles());
    }
}
