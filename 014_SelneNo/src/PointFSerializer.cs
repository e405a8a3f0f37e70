using System.IO;
using SelneNo;
internal sealed class PointFSerializer
{
    /// <summary>
    /// Reads the <see cref="PointF"/> instance from the specified <see cref="BinaryReader"/>.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The pointF reloada from the <paramref name="reader"/>.</returns>
    public static PointF ReadPointF(BinaryReader reader)
    {
        // C# evaluates arguments left to right, so X is read before Y, matching the order
        // WritePointF writes them.
        return new PointF(reader.ReadSingle(), reader.ReadSingle());
    }
    
    /// <summary>
    /// Writes the specified point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="writer">The writer.</param>
    public static void WritePointF(PointF point, BinaryWriter writer)
    {
        writer.Write(point.X);
        writer.Write(point.Y);
    }

    public static PointF[] ReadPointFArray(int count, BinaryReader reader)
    {
        Stream baseStream = reader.BaseStream;
        // Each point takes eight bytes (two floats), so 24 remaining bytes allow at most 3 points.
        // A negative count is rejected. A non-seekable stream is not bounded.
        if (count < 0
            || (baseStream.CanSeek && count > (baseStream.Length - baseStream.Position) / (2 * sizeof(float))))
        {
            throw new InvalidDataException("The points count exceeds the available data.");
        }

        PointF[] points = new PointF[count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(reader.ReadSingle(), reader.ReadSingle());
        }

        return points;
    }

    /// <summary>
    /// Writes only the coordinates and no count, so the reader must learn the count some other way.
    /// </summary>
    public static void WritePointFArray(PointF[] points, BinaryWriter writer)
    {
        for (int i = 0; i < points.Length; i++)
        {
            writer.Write(points[i].X);
            writer.Write(points[i].Y);
        }
    }

    public static PointF[] ReadPointFRange(int startIndex, int lastIndex, BinaryReader reader)
    {
        // Reads lastIndex - startIndex points. The skip moves the stream startIndex * 8 bytes
        // forward from the current position, e.g. 24 bytes for startIndex 3. A start index of zero
        // or less skips nothing.
        PointF[] points = new PointF[lastIndex - startIndex];
        if (startIndex > 0)
        {
            reader.BaseStream.Seek((long)startIndex * (2 * sizeof(float)), SeekOrigin.Current);
        }

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(reader.ReadSingle(), reader.ReadSingle());
        }

        return points;
    }
}
