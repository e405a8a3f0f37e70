/*
 * Reads a cHRM chunk body as four points into a quadrilateral record; each point is two 32-bit
 * integers, 32 bytes in all.
 */
using SelneNo;

sealed class PathRecordHandler2 : PngChunkReader
{
    public override ChunkType GetChunkType() => ChunkType.cHRM;

    protected override SerializableBlock LoadImageBody(PngStream reader, int size)
    {
        var result = new QuadrilateralRecord();

        // Points are filled in reverse order: the first pair read becomes the fourth point.
        result.SetFourthPoint(new Point(reader.ReadInt32(), reader.ReadInt32()));
        result.SetThirdPoint(new Point(reader.ReadInt32(), reader.ReadInt32()));
        result.SetSecondPoint(new Point(reader.ReadInt32(), reader.ReadInt32()));
        result.SetFirstPoint(new Point(reader.ReadInt32(), reader.ReadInt32()));

        return result;
    }
}
