/*
 * Reads and writes points as pairs of 16-bit integers, X before Y. It handles a single point, an
 * array of points, or groups of points whose sizes the caller supplies.
 */
using System.IO;
using ZenviNor;

/// <summary>
/// Represents a point and incapsulates read and write methods
/// </summary>
internal sealed class PointIO
{
    public static Point ReadPoint(BinaryReader btw)
    {
        short x = btw.ReadInt16();
        return new Point(x, btw.ReadInt16());
    }

    public static Point[] ReadPoints(int num, BinaryReader btw)
    {
        Point[] points = new Point[num];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Point(btw.ReadInt16(), btw.ReadInt16());
        }

        return points;
    }

    public static void WritePoints(BinaryWriter btw, Point[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Coordinates are cast to short, so values outside -32768..32767 wrap; for example,
            // 40000 is stored as -25536.
            btw.Write((short)points[i].X);
            btw.Write((short)points[i].Y);
        }
    }

    /// <summary>
    /// Each nps entry gives the point count of one group, taken in order. WritePointGroups writes
    /// only coordinates and no counts, so the reader must already know the group sizes.
    /// </summary>
    public static Point[][] ReadPointGroups(int[] nps, BinaryReader btw)
    {
        Point[][] points = new Point[nps.Length][];
        for (int i = 0; i < points.Length; i++)
        {
            Point[] points2 = new Point[nps[i]];
            for (int j = 0; j < points2.Length; j++)
            {
                points2[j] = new Point(btw.ReadInt16(), btw.ReadInt16());
            }

            points[i] = points2;
        }

        return points;
    }

    public static void WritePointGroups(BinaryWriter btw, Point[][] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            Point[] points2 = points[i];
            for (int j = 0; j < points2.Length; j++)
            {
                btw.Write((short)points2[j].X);
                btw.Write((short)points2[j].Y);
            }
        }
    }
}
