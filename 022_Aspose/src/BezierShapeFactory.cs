/*
 * Reads a chunk whose kind is reported as cHRM into a WarpControlRecord. The body is eight
 * integers read with ReadInt32, taken as four points and stored in the order Corner4, Corner3,
 * Corner2, Corner1.
 */
using Aspose.PSD;

internal sealed class BezierShapeFactory : PngChunk
{
    public BezierShapeFactory()
    {
    }

    public override ChunkKind GetChunkType()
    {
        return ChunkKind.cHRM;
    }

    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        WarpControlRecord record = new WarpControlRecord();
        // C# evaluates arguments left to right, so the first of each pair of reads is the X
        // argument. The length parameter is not consulted, so a call always makes exactly eight
        // reads.
        record.Corner4(new Point(stream.ReadInt32(), stream.ReadInt32()));
        record.Corner3(new Point(stream.ReadInt32(), stream.ReadInt32()));
        record.Corner2(new Point(stream.ReadInt32(), stream.ReadInt32()));
        record.Corner1(new Point(stream.ReadInt32(), stream.ReadInt32()));
        return record;
    }
}
