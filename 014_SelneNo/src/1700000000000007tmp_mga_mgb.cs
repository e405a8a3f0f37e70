/*
 * Reads and writes EMF PolyPolyline records in this order: bounds, polyline count, total point
 * count, per-polyline point counts, then the points. Before each array is read, the count is
 * checked against the bytes left in the stream. Writing derives both counts and the per-polyline
 * counts from the jagged point array. ArrayInfo is a plain holder of array metadata and raw bytes.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Polypolyline reader
/// </summary>
internal sealed class PolyPolylineCodec : EmfRecordHandlerBase
{
    /// <summary>
    /// Read record
    /// </summary>
    /// <param name="record">Record</param>
    /// <param name="binaryReader">Binary data reader</param>
    /// <param name="context">Current context</param>
    /// <returns>True if needs to continue reading</returns>
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader binaryReader, ReadContext context)
    {
        EmfPolyPolyline emfPolyPolyline = new EmfPolyPolyline(record);
        emfPolyPolyline.Bounds = RectangleIO.ReadRectangle(binaryReader);
        int numberOfPolygon = binaryReader.ReadInt32();
        int numberOfPoints = binaryReader.ReadInt32();
        // Each per-polyline count is 4 bytes, so 10 polylines need at least 40 bytes left in the
        // stream.
        CheckCount(numberOfPolygon, sizeof(int), binaryReader);
        int[] points = AlignmentHelper.ReadIntArray(numberOfPolygon, binaryReader);

        long totalPoints = 0;
        foreach (int count in points)
        {
            // An element size of 0 makes this only a negativity check on each count.
            CheckCount(count, 0, binaryReader);
            // The total is kept as a long so that adding many int counts cannot overflow.
            totalPoints += count;
        }

        // Each point is two 32-bit ints, or 8 bytes, so counts of 3 and 5 need 64 bytes left.
        CheckCount(totalPoints, 2 * sizeof(int), binaryReader);

        emfPolyPolyline.APoints = PointSerializer.ReadPointJagged(points, binaryReader);
        // Assigning through the ref parameter hands the typed record back to the caller.
        record = emfPolyPolyline;

        return true;
    }

    /// <summary>
    /// Write record
    /// </summary>
    /// <param name="record">Record</param>
    /// <param name="binaryWriter">Binary data writer</param>
    /// <param name="config">Configuration</param>
    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter binaryWriter, ConfigHolder config)
    {
        EmfPolyPolyline emfPolyPolyline = record as EmfPolyPolyline;

        // The fields are written in the same order ReadRecord reads them.
        RectangleIO.WriteRectangle(binaryWriter, emfPolyPolyline.Bounds);

        Point[][] points = emfPolyPolyline.APoints;
        binaryWriter.Write(points.Length);
        binaryWriter.Write(AlignmentHelper.SumOfPoints(emfPolyPolyline.APoints));
        AlignmentHelper.WriteIntArray(binaryWriter, emfPolyPolyline.APoints);
        PointSerializer.WritePointArray(binaryWriter, points);
    }

    private static void CheckCount(long count, long elementSize, System.IO.BinaryReader binaryReader)
    {
        if (count < 0)
        {
            throw new InvalidDataException();
        }

        Stream stream = binaryReader.BaseStream;
        // On a stream that cannot seek, only the negativity check applies. The product is computed
        // in long arithmetic.
        if (stream.CanSeek && count * elementSize > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
    }
}

/// <summary>
/// DataSize is stored separately and is not tied to Data.Length.
/// </summary>
internal sealed class ArrayInfo
{
    private ElementKind elementType;
    private ArrayKind arrayType;
    private uint index;
    private byte[] data;
    private uint dataSize;

    public ElementKind ElementType
    {
        get
        {
            return this.elementType;
        }
        set
        {
            this.elementType = value;
        }
    }

    public ArrayKind ArrayType
    {
        get
        {
            return this.arrayType;
        }
        set
        {
            this.arrayType = value;
        }
    }

    public uint Index
    {
        get
        {
            return this.index;
        }
        set
        {
            this.index = value;
        }
    }

    public byte[] Data
    {
        get
        {
            return this.data;
        }
        set
        {
            this.data = value;
        }
    }

    public uint DataSize
    {
        get
        {
            return this.dataSize;
        }
        set
        {
            this.dataSize = value;
        }
    }
}
