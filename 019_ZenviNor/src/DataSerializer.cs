/*
 * Reads and writes a polygon region as its bounds rectangle, then an Int32 point count, then the
 * points, in the same order on both sides.
 */
using System.IO;

internal sealed class DataSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        PolygonRegion region = new PolygonRegion(value);
        region.SetBounds(RectangleIO.ReadRect(reader));

        // A negative count, or on a seekable stream a count larger than the bytes left, returns
        // false and leaves value as it was.
        var length = reader.ReadInt32();
        if (length < 0)
        {
            return false;
        }
        Stream stream = reader.BaseStream;
        if (stream.CanSeek && length > stream.Length - stream.Position)
        {
            return false;
        }
        region.SetPoints(ArrayIo2.dpug(length, reader));
        value = region;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 context)
    {
        // value must be a PolygonRegion; otherwise the as-cast yields null and the next line
        // throws.
        PolygonRegion region = value as PolygonRegion;

        RectangleIO.WriteRect(writer, region.GetBounds());
        writer.Write(region.GetPoints().Length);
        ArrayIo2.dpuh(writer, region.GetPoints());
    }
}
