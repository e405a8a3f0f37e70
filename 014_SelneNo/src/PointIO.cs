/*
 * Reads and writes points as pairs of little-endian Int16 values, X then Y. Arrays carry no length
 * prefix, so callers supply the counts when reading and must store them separately when writing.
 */
using System.IO;
using SelneNo;

internal sealed class PointIO
{
    public static Point ReadPoint(BinaryReader reader)
    {
        return new Point(reader.ReadInt16(), reader.ReadInt16());
    }

    public static Point[] ReadPoints(int count, BinaryReader reader)
    {
        var points = new Point[count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Point(reader.ReadInt16(), reader.ReadInt16());
        }

        return points;
    }

    public static void WritePoints(BinaryWriter writer, Point[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Coordinates outside the Int16 range are truncated by the cast, so 40000 is written
            // as -25536.
            writer.Write((short)points[i].X);
            writer.Write((short)points[i].Y);
        }
    }

    /// <summary>
    /// counts[i] sets the length of inner array i, and a negative count throws OverflowException
    /// when the array is created.
    /// </summary>
    public static Point[][] ReadPointArrays(int[] counts, BinaryReader reader)
    {
        Point[][] result = new Point[counts.Length][];
        for (int i = 0; i < result.Length; i++)
        {
            Point[] points = new Point[counts[i]];
            for (int j = 0; j < points.Length; j++)
            {
                points[j] = new Point(reader.ReadInt16(), reader.ReadInt16());
            }

            result[i] = points;
        }

        return result;
    }

    /// <summary>
    /// Arrays are written back to back with no lengths, so reading them back needs the same counts
    /// array.
    /// </summary>
    public static void WritePointArrays(BinaryWriter writer, Point[][] pointArrays)
    {
        for (int i = 0; i < pointArrays.Length; i++)
        {
            Point[] points = pointArrays[i];
            for (int j = 0; j < points.Length; j++)
            {
                writer.Write((short)points[j].X);
                writer.Write((short)points[j].Y);
            }
        }
    }
}
