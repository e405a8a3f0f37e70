/*
 * Decodes count points from a byte stream. Each coordinate is either one byte with the high bit
 * clear, added to the same coordinate of the previous point, or two bytes with the high bit set,
 * giving a 15-bit absolute value. A count of zero reads nothing and returns an empty array.
 */
using System.IO;
using SelneNo;

internal static class PathPointCodec
{
    public static PointF[] ReadPoints(int count, BinaryReader reader)
    {
        PointF[] points = new PointF[count];
        for (int i = 0; i < points.Length; i++)
        {
            byte value = reader.ReadByte();
            float x;
            if ((value & 0x80) == 0)
            {
                // The first point has no predecessor, so a one-byte value is taken as absolute (0
                // to 127).
                if (i > 0)
                {
                    x = points[i - 1].X + value;
                }
                else
                {
                    x = value;
                }
            }
            else
            {
                byte low = reader.ReadByte();
                // Example: bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258. A following one-byte
                // 0x05 on the next point then yields 263.
                x = (value & 0x7F) << 8 | low;
            }

            value = reader.ReadByte();
            float y;
            if ((value & 0x80) == 0)
            {
                if (i > 0)
                {
                    y = points[i - 1].Y + value;
                }
                else
                {
                    y = value;
                }
            }
            else
            {
                byte low = reader.ReadByte();
                y = (value & 0x7F) << 8 | low;
            }

            points[i] = new PointF(x, y);
        }

        return points;
    }
}
