/*
 * Reads and writes rectangles as four Int32 values in Left, Top, Right, Bottom order, 16 bytes
 * each; reads and writes use the same order, so data written here reads back unchanged.
 */
using System.IO;
using SelneNo;

internal sealed class RectangleSerializer
{
    public RectangleSerializer()
    {
    }
    
    public static Rectangle ReadRectangle(BinaryReader reader)
    {
        // Object initializers run in written order, so the four reads happen in the same field
        // order the writers use.
        return new Rectangle
        {
            Left = reader.ReadInt32(),
            Top = reader.ReadInt32(),
            Right = reader.ReadInt32(),
            Bottom = reader.ReadInt32(),
        };
    }
    
    public static void WriteRectangle(BinaryWriter writer, Rectangle rectangle)
    {
        writer.Write(rectangle.Left);
        writer.Write(rectangle.Top);
        writer.Write(rectangle.Right);
        writer.Write(rectangle.Bottom);
    }
    
    public static Rectangle[] ReadRectangles(int count, BinaryReader reader)
    {
        // The caller supplies the count, since WriteRectangles writes no length prefix; a count of
        // zero returns an empty array and a negative count makes the allocation throw.
        var rects = new Rectangle[count];
        for (int i = 0; i < rects.Length; i++)
        {
            rects[i] = new Rectangle
            {
                Left = reader.ReadInt32(),
                Top = reader.ReadInt32(),
                Right = reader.ReadInt32(),
                Bottom = reader.ReadInt32(),
            };
        }
        return rects;
    }
    
    public static void WriteRectangles(BinaryWriter writer, Rectangle[] rectangles)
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
