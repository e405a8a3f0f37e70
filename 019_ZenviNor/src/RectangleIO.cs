/*
 * Converts rectangles to and from binary streams as four 32-bit integers each, in left, top,
 * right, bottom order, so one rectangle takes 16 bytes.
 */
using System.IO;
using ZenviNor;

internal sealed class RectangleIO
{
    public static Rectangle ReadRect(BinaryReader reader)
    {
        Rectangle rectangle = new Rectangle() { Left = reader.ReadInt32(), Top = reader.ReadInt32(), Right = reader.ReadInt32(), Bottom = reader.ReadInt32() };
        return rectangle;
    }

    public static void WriteRect(BinaryWriter writer, Rectangle rectangle)
    {
        writer.Write(rectangle.Left);
        writer.Write(rectangle.Top);
        writer.Write(rectangle.Right);
        writer.Write(rectangle.Bottom);
    }

    /// <summary>
    /// The count is not read from the stream, so the caller supplies it; three rectangles consume
    /// 48 bytes and zero gives an empty array.
    /// </summary>
    public static Rectangle[] ReadRects(int count, BinaryReader reader)
    {
        Rectangle[] rectangles = new Rectangle[count];
        for (int i = 0; i < rectangles.Length; i++)
        {
            Rectangle rectangle = default(Rectangle);
            rectangle.Left = reader.ReadInt32();
            rectangle.Top = reader.ReadInt32();
            rectangle.Right = reader.ReadInt32();
            rectangle.Bottom = reader.ReadInt32();
            rectangles[i] = rectangle;
        }

        return rectangles;
    }

    /// <summary>
    /// No count is written ahead of the rectangles, so a reader must learn it elsewhere before
    /// calling ReadRects.
    /// </summary>
    public static void WriteRects(BinaryWriter writer, Rectangle[] rectangles)
    {
        for (int i = 0; i < rectangles.Length; i++)
        {
            writer.Write(rectangles[i].Left);
            writer.Write(rectangles[i].Top);
            writer.Write(rectangles[i].Right);
            writer.Write(rectangles[i].Bottom);
        }
    }
}
