/*
 * Writes a composite record: flags and wrap mode as unsigned integers, the center color and point,
 * the surrounding-color count followed by the colors, the boundary, then optional data shaped by
 * the flags.
 */
using System.IO;

internal sealed class ShapeRecordWriter : ComponentSerializer
{
    public ShapeRecordWriter()
    {
    }

    internal override void WriteRecord(RecordBase record, BinaryWriter writer)
    {
        var composite = (CompositeRecord)record;
        writer.Write((uint)composite.GetFlags());
        writer.Write((uint)composite.GetWrapMode());
        new LongWriter().WriteRecord(composite.GetCenterColor(), writer);
        new PointWriter().WriteRecord(composite.GetCenterPoint(), writer);
        writer.Write(composite.GetSurroundingColorCount());
        HeaderWriter2.WriteColors(composite.GetSurroundingColors(), writer);
        // The BrushDataPath flag decides whether the boundary is written as a path or as a point
        // list.
        if ((composite.GetFlags() & BrushDataFlags.BrushDataPath) == BrushDataFlags.BrushDataPath)
        {
            new PathWriter().WriteRecord(composite.GetBoundary(), writer);
        }
        else
        {
            new PointListWriter().WriteRecord(composite.GetBoundary(), writer);
        }
        new OptionalDataWriter(composite.GetFlags()).WriteRecord(composite.GetOptionalData(), writer);
    }
}
