/*
 * Reads path and point records from a BinaryDataReader into PathBuilder objects and reports
 * unsupported data through the RecordProcessor. ReadPath reads a point count and a flags value,
 * then picks the fill mode and point encoding from the flag bits. It reads the points and one type
 * byte per point and builds the path from both. Points come as 32-bit floats, 16-bit integers or
 * relative deltas accumulated from the origin; EnsureAvailable checks each array against the bytes
 * left before it is allocated.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class PathReader
{
    private readonly BinaryDataReader reader;
    [Index]
    private readonly RecordProcessor exception;

    public PathReader(BinaryDataReader reader, RecordProcessor exception)
    {
        this.reader = reader;
        this.exception = exception;
    }

    public PathBuilder ReadPath()
    {
        // The first Int32 is read only to move past it.
        reader.ReadInt32();
        int count = reader.ReadInt32();

        // A count of 1 or less, negatives included, yields an empty path and no further bytes are
        // read.
        if (count <= 1)
        {
            return new PathBuilder();
        }

        BitReader2 pathInfo = new BitReader2();
        pathInfo.LoadValue(reader);

        // Bit 2 selects winding fill; otherwise the fill mode is alternate.
        FillMode fillMode = pathInfo.IsBitSet(2) ? FillMode.Winding : FillMode.Alternate;

        // Bit 3 marks RLE data, which is reported and replaced by an empty path.
        if (pathInfo.IsBit3Set())
        {
            ReportRleNotSupported();
            return new PathBuilder();
        }

        // Skip the padding.
        reader.ReadInt16();

        // Bit 4 selects relative deltas, which take precedence over bit 1's 16-bit points.
        PointF[] points = ReadPointsByMode(count, pathInfo.IsBit4Set(), pathInfo.IsBit1Set());
        byte[] types = ReadPointTypes(count);

        // Need to pad to a word boundary.
        if (reader.BaseStream.Position % 4 != 0)
        {
            // For example, position 13 gives 13 % 4 = 1, so 3 bytes are skipped to reach 16.
            reader.BaseStream.Position += (4 - (reader.BaseStream.Position % 4));
        }

        PathBuilder path = GraphicsPathBuilder.BuildPath(points, types);
        path.FillMode(fillMode);

        return path;
    }

    public PathBuilder ReadPoints()
    {
        int count = reader.ReadInt32();
        EnsureAvailable(count, 8);
        PointFList points = new PointFList(count);

        for (int i = 0; i < count; i++)
        {
            points.Add(reader.ReadPointSingle());
        }

        PathBuilder path = new PathBuilder();
        PathFigure figure = PathFigure.Create(points, false, true);
        path.Segments().Add(figure);

        return path;
    }

    public PointF[] ReadPointsByMode(int count, bool relative, bool is16Bit)
    {
        if (relative)
        {
            return ReadRelativeCoordinates(count);
        }

        if (is16Bit)
        {
            return this.ReadShortPoints(count);
        }

        return this.ReadPointFs(count);
    }

    internal static int ReadCount(BinaryDataReader reader)
    {
        byte b1 = reader.ReadByte();

        if ((b1 & (1 << 7)) == 0)
        {
            // With the high bit clear, two bytes form a 15-bit value, and values above 16383 map
            // to negatives: 16384 becomes -1 and 32767 becomes -16384.
            int value = reader.ReadByte() + (b1 << 8);

            if (value > 16383)
            {
                value = 16383 - value;
            }

            return value;
        }
        else
        {
            // With the high bit set, the low seven bits are the value: 64 becomes -1 and 127
            // becomes -64.
            int value = b1 & 0x7F;

            if (value > 63)
            {
                value = 63 - value;
            }

            return value;
        }
    }

    private byte[] ReadPointTypes(int count)
    {
        EnsureAvailable(count, 1);
        byte[] types = new byte[count];

        for (int i = 0; i < count; i++)
        {
            types[i] = reader.ReadByte();
        }

        return types;
    }

    public PointF[] ReadPointFs(int count)
    {
        EnsureAvailable(count, 8);
        PointF[] points = new PointF[count];

        for (int i = 0; i < count; i++)
        {
            points[i] = reader.ReadPointSingle();
        }

        return points;
    }

    public PointF[] ReadShortPoints(int count)
    {
        EnsureAvailable(count, 4);
        PointF[] points = new PointF[count];

        for (int i = 0; i < count; i++)
        {
            short x = reader.ReadInt16();
            short y = reader.ReadInt16();
            points[i] = new PointF(x, y);
        }

        return points;
    }

    private PointF[] ReadRelativeCoordinates(int count)
    {
        // Two bytes per point is the least a relative point can use, because each coordinate takes
        // one or two bytes.
        EnsureAvailable(count, 2);
        PointF[] points = new PointF[count];
        PointF current = PointF.Empty;

        for (int i = 0; i < count; i++)
        {
            SizeF coordinates = ReadRelativeCoordinates();
            // For example, deltas (1,2) then (3,-1) give the points (1,2) and (4,1).
            current += coordinates;
            points[i] = current;
        }

        return points;
    }

    private SizeF ReadRelativeCoordinates()
    {
        int y = default;
        int x = ReadCount(reader);
        y = ReadCount(reader);
        return new SizeF(x, y);
    }

    private void ReportRleNotSupported()
    {
        exception.ReportError("RLE compression is not supported.");
    }

    private void EnsureAvailable(int count, int bytesPerItem)
    {
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;

        // The product is computed as long so that large counts cannot overflow int; negative
        // counts also fail.
        if (count < 0 || (long)count * bytesPerItem > remaining)
        {
            throw new EndOfStreamException();
        }
    }
}
