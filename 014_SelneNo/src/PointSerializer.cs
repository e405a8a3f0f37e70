/*
 * Reads and writes points stored as pairs of signed 16-bit X and Y values, 4 bytes per point,
 * singly, as one array or as groups. Counts are not stored, so callers pass them to the readers
 * and write them separately. Array reads first check that a seekable stream holds count*4 more
 * bytes.
 */
using System.IO;
using SelneNo;

internal sealed class PointSerializer
{
    public PointSerializer()
    {
    }

    public static Point ReadPoint(BinaryReader reader)
    {
        return new Point(reader.ReadInt16(), reader.ReadInt16());
    }

    public static Point[] ReadPoints(int count, BinaryReader reader)
    {
        EnsureAvailable(reader, count);
        Point[] points = new Point[count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Point(reader.ReadInt16(), reader.ReadInt16());
        }
        return points;
    }

    public static void WritePoints(BinaryWriter writer, Point[] points)
    {
        // Coordinates outside the Int16 range wrap, so 40000 is written as -25536.
        for (int i = 0; i < points.Length; i++)
        {
            writer.Write((short)points[i].X);
            writer.Write((short)points[i].Y);
        }
    }

    public static Point[][] ReadPointGroups(int[] counts, BinaryReader reader)
    {
        Point[][] groups = new Point[counts.Length][];
        for (int i = 0; i < groups.Length; i++)
        {
            // Each group is checked just before it is read, so earlier groups may already be
            // consumed when a later check throws.
            EnsureAvailable(reader, counts[i]);
            Point[] group = new Point[counts[i]];
            for (int j = 0; j < group.Length; j++)
            {
                group[j] = new Point(reader.ReadInt16(), reader.ReadInt16());
            }
            groups[i] = group;
        }
        return groups;
    }

    private static void EnsureAvailable(BinaryReader reader, long count)
    {
        Stream stream = reader.BaseStream;
        if (stream.CanSeek && count * 4 > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
    }

    public static void WritePointGroups(BinaryWriter writer, Point[][] groups)
    {
        for (int i = 0; i < groups.Length; i++)
        {
            var group = groups[i];
            for (int j = 0; j < group.Length; j++)
            {
                writer.Write((short)group[j].X);
                writer.Write((short)group[j].Y);
            }
        }
    }
}
