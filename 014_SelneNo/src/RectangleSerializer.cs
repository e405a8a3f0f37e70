/*
 * Reads and writes RectangleF values as four 16-bit integers each, in the order X, Y, Width,
 * Height. It handles single rectangles and arrays, and the read and write orders match so data
 * round-trips.
 */
using SelneNo;

internal sealed class RectangleSerializer
{
    public static RectangleF ReadRectangle(System.IO.BinaryReader reader)
    {
        return new RectangleF(reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16());
    }

    public static void WriteRectangle(RectangleF rectangle, System.IO.BinaryWriter writer)
    {
        // Casting to short drops any fractional part, so values read back are whole numbers.
        writer.Write((short)rectangle.X);
        writer.Write((short)rectangle.Y);
        writer.Write((short)rectangle.Width);
        writer.Write((short)rectangle.Height);
    }

    /// <summary>
    /// The count is not stored in the stream, so the caller must supply it, typically the length
    /// that was written.
    /// </summary>
    public static RectangleF[] ReadRectangles(int count, System.IO.BinaryReader reader)
    {
        var rectangles = new RectangleF[count];
        for (int i = 0; i < rectangles.Length; i++)
        {
            rectangles[i] = new RectangleF(reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16());
        }

        return rectangles;
    }

    public static void WriteRectangles(RectangleF[] rectangles, System.IO.BinaryWriter writer)
    {
        for (int i = 0; i < rectangles.Length; i++)
        {
            writer.Write((short)rectangles[i].X);
            writer.Write((short)rectangles[i].Y);
            writer.Write((short)rectangles[i].Width);
            writer.Write((short)rectangles[i].Height);
        }
    }
}
