/*
 * Reads and writes the EMF poly-polygon record: bounds, polygon count, a total point count, one
 * vertex count per polygon, then the points. Reading checks each count against the bytes left in
 * the stream before the next read uses it, and throws ImageLoadException on a bad count. Writing
 * emits the same field order from the record's jagged point array.
 */
using System;
using System.IO;

internal sealed class EmfPolyPolygonHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads the poly polygon record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The context.</param>
    /// <returns>bool</returns>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var polyPolygon = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolygon(record);
        polyPolygon.Bounds = RectangleIO.ReadRectangle(reader);

        // Number of individual polygons.
        var numberOfPolygon = reader.ReadInt32();

        // Total number of points in all individual polygons combined.
        reader.ReadInt32();

        // A count above remaining bytes / 4 cannot fit one 32-bit value per polygon: with 40 bytes
        // left, at most 10 polygons pass.
        if (numberOfPolygon < 0 || numberOfPolygon > GetRemainingBytes(reader) / sizeof(int))
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("Invalid number of polygons in poly polygon record.");
        }

        int[] vertexOfPolygons = AlignmentHelper.anfg(numberOfPolygon, reader);

        long totalPoints = 0;
        // Measured after the vertex counts are read, so the running total is checked against what
        // is left for the points themselves.
        long maxPoints = GetRemainingBytes(reader) / sizeof(int);
        foreach (int vertexCount in vertexOfPolygons)
        {
            totalPoints += vertexCount;
            // The sum is taken before the sign check, but a negative count still throws on the
            // same pass.
            if (vertexCount < 0 || totalPoints > maxPoints)
            {
                throw new SelneNo.CoreExceptions.ImageLoadException("Invalid number of points in poly polygon record.");
            }
        }

        polyPolygon.APoints = PointSerializer.ReadPointJagged(vertexOfPolygons, reader);
        record = polyPolygon;
        return true;
    }

    private static long GetRemainingBytes(BinaryReader reader)
    {
        Stream stream = reader.BaseStream;
        // A non-seekable stream reports long.MaxValue, so only the negative checks apply; Math.Max
        // turns a position past the end into zero.
        return stream.CanSeek ? Math.Max(0L, stream.Length - stream.Position) : long.MaxValue;
    }

    /// <summary>
    /// Writes the poly polygon record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The context.</param>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolygon polyPolygon =
            record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolygon;
        RectangleIO.WriteRectangle(writer, polyPolygon.Bounds);
        writer.Write(polyPolygon.APoints.Length);
        // Fills the slot that ReadRecord reads and discards as the total point count.
        writer.Write(AlignmentHelper.anfh(polyPolygon.APoints));
        AlignmentHelper.anfi(writer, polyPolygon.APoints);
        PointSerializer.csiu(writer, polyPolygon.APoints);
    }
}
