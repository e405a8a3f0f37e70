/*
 * Reads and writes a polygon-region record as a rectangle, a 32-bit point count and then the
 * points. On read, the generic record passed by reference is replaced with the region.
 */
using System.IO;

sealed class ObjectRecordSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        PolygonRegion2 region = new PolygonRegion2(record);
        region.SetRegion(RectangleIO.ReadRect(reader));
        int pointCount = reader.ReadInt32();
        region.SetPoints(ArrayIo2.ReadPoints(pointCount, reader));
        record = region;
        return true;
    }
    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        PolygonRegion2 region = record as PolygonRegion2;
        RectangleIO.WriteRect(writer, region.GetRegion());
        // The count goes before the points so that Read knows how many points to consume.
        writer.Write(region.GetPoints().Length);
        ArrayIo2.WritePoints(writer, region.GetPoints());
    }
}
