/*
 * Reads and writes points as consecutive pairs of 32-bit floats, X first and then Y, so each point
 * takes eight bytes. The array writer emits no count, so readers must get the point count from
 * elsewhere.
 */
using System.IO;
using SelneNo;

#pragma warning disable CS1591
internal sealed class PointFSerializer
{
    public static PointF ReadPointF(BinaryReader reader)
    {
        // C# evaluates arguments left to right, so the first float read becomes X.
        return new PointF(reader.ReadSingle(), reader.ReadSingle());
    }

    public static void WritePointF(PointF point, BinaryWriter writer)
    {
        writer.Write(point.X);
        writer.Write(point.Y);
    }
    public static PointF[] ReadPointFArray(int pointCount, BinaryReader reader)
    {
        PointF[] points = new PointF[pointCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(reader.ReadSingle(), reader.ReadSingle());
        }
        return points;
    }

    public static void WritePointFArray(PointF[] points, BinaryWriter writer)
    {
        for (int i = 0; i < points.Length; i++)
        {
            writer.Write(points[i].X);
            writer.Write(points[i].Y);
        }
    }

    /// <summary>
    /// Skips the first arrayOffset points and reads the rest. For example, an offset of 2 with 5
    /// points seeks 16 bytes ahead from the current position and returns 3 points.
    /// </summary>
    public static PointF[] ReadPointFArray(int arrayOffset, int points, BinaryReader reader)
    {
        PointF[] apointf = new PointF[points - arrayOffset];

        if (arrayOffset > 0)
        {
            // Each point is eight bytes, so shifting left by 3 converts the point count into a
            // byte offset.
            reader.BaseStream.Seek((long)arrayOffset << 3, SeekOrigin.Current);
        }

        for (int i = 0; i < apointf.Length; i++)
        {
            apointf[i] = new PointF(reader.ReadSingle(), reader.ReadSingle());
        }

        return apointf;
    }
}
