/*
 * Serializes rectangles as four consecutive signed 16-bit values in the order X, Y, Width, Height,
 * either one at a time or as arrays. Reading widens each value to float. Writing casts each float
 * to short, which drops any fraction: 10.7 is written as 10.
 */
using SelneNo;
using System.IO;

internal sealed class Int16RectangleIO
{
    public Int16RectangleIO()
    {
    }

    public static RectangleF ReadRectangle(BinaryReader reader)
    {
        return new RectangleF((float)reader.ReadInt16(), (float)reader.ReadInt16(), (float)reader.ReadInt16(), (float)reader.ReadInt16());
    }

    public static void WriteRectangle(RectangleF rectangle, BinaryWriter writer)
    {
        writer.Write((short)rectangle.X);
        writer.Write((short)rectangle.Y);
        writer.Write((short)rectangle.Width);
        writer.Write((short)rectangle.Height);
    }

    /// <summary>
    /// A count of zero reads nothing and returns an empty array, and a negative count throws
    /// OverflowException when the array is allocated. No count prefix is read, so the caller must
    /// supply the count.
    /// </summary>
    public static RectangleF[] ReadRectangles(int count, BinaryReader reader)
    {
        RectangleF[] array = new RectangleF[count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new RectangleF((float)reader.ReadInt16(), (float)reader.ReadInt16(), (float)reader.ReadInt16(), (float)reader.ReadInt16());
        }
        return array;
    }

    /// <summary>
    /// Writes only the rectangles themselves with no length prefix, so the reader must learn the
    /// count some other way before calling ReadRectangles.
    /// </summary>
    public static void WriteRectangles(RectangleF[] rectangles, BinaryWriter writer)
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
