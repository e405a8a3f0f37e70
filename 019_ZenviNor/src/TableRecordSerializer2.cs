/*
 * Reads and writes a shape record as bounds, a group count, a total point count, per-group point
 * counts and then the points. Read checks the counts against the remaining stream before reading
 * arrays, and replaces the caller's record with the new ShapeGeometry.
 */
using System.IO;

internal sealed class TableRecordSerializer2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        ShapeGeometry shape = new ShapeGeometry(record);
        shape.SetBounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        // The stored total point count is skipped, and the total is recomputed from the group
        // sizes instead.
        reader.ReadInt32();
        TableRecordSerializer2.CheckCount(count, 4L, reader);
        int[] size = BinaryHelpers.ReadInt32Array(count, reader);
        long total = 0;
        foreach (int groupSize in size)
        {
            if (groupSize < 0)
                throw new InvalidDataException("Invalid point group size: " + groupSize.ToString());
            total += groupSize;
        }
        // The summed total is checked with an element size of 1 byte per point.
        TableRecordSerializer2.CheckCount(total, 1L, reader);
        shape.SetPointGroups(PointIO.ReadPointGroups(size, reader));
        record = (ImageWrapper2) shape;
        return true;
    }

    private static void CheckCount(long count, long elementSize, BinaryReader reader)
    {
        Stream stream = reader.BaseStream;
        // Non-seekable streams get only the negative check; for example, 10 elements of 4 bytes
        // with 30 bytes left throws.
        if (count < 0L || (stream.CanSeek && count * elementSize > stream.Length - stream.Position))
            throw new InvalidDataException("Invalid element count: " + count.ToString());
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        ShapeGeometry shape = record as ShapeGeometry;
        RectangleIO.WriteRect(writer, shape.GetBounds());
        writer.Write(shape.GetPointGroups().Length);
        writer.Write(BinaryHelpers.CountPoints(shape.GetPointGroups()));
        BinaryHelpers.WritePointCounts(writer, shape.GetPointGroups());
        PointIO.WritePointGroups(writer, shape.GetPointGroups());
    }
}
