/*
 * Reads and writes rectangles as four 32-bit integers in the order Left, Top, Right, Bottom, which
 * is 16 little-endian bytes each. The array forms carry no count: WriteRectangles writes only the
 * rectangles, so the reader must learn the count elsewhere and pass it to ReadRectangles.
 */
using System.IO;

internal sealed class RectangleIO
{
    public static SelneNo.Rectangle ReadRectangle(BinaryReader reader)
    {
        SelneNo.Rectangle rectangleL = new SelneNo.Rectangle() 
        { 
            Left = reader.ReadInt32(), 
            Top = reader.ReadInt32(), 
            Right = reader.ReadInt32(), 
            Bottom = reader.ReadInt32() 
        };

        return rectangleL;
    }

    public static void WriteRectangle(BinaryWriter writer, SelneNo.Rectangle rectangleL)
    {
        writer.Write(rectangleL.Left);
        writer.Write(rectangleL.Top);
        writer.Write(rectangleL.Right);
        writer.Write(rectangleL.Bottom);
    }

    public static SelneNo.Rectangle[] ReadRectangles(int count, BinaryReader reader)
    {
        // A count of 0 gives an empty array and reads nothing; a negative count throws
        // OverflowException at allocation.
        SelneNo.Rectangle[] rectangleLArray = new SelneNo.Rectangle[count];
        for (int i = 0; i < rectangleLArray.Length; i++)
        {
            SelneNo.Rectangle rectangleL = new SelneNo.Rectangle();
            rectangleL.Left = reader.ReadInt32();
            rectangleL.Top = reader.ReadInt32();
            rectangleL.Right = reader.ReadInt32();
            rectangleL.Bottom = reader.ReadInt32();

            rectangleLArray[i] = rectangleL;
        }

        return rectangleLArray;
    }
    /// <summary>
    /// The field order must match ReadRectangle and ReadRectangles, or values come back shifted by
    /// one field.
    /// </summary>
    public static void WriteRectangles(BinaryWriter writer, SelneNo.Rectangle[] readRects)
    {
        for (int i = 0; i < readRects.Length; i++)
        {
            writer.Write(readRects[i].Left);
            writer.Write(readRects[i].Top);
            writer.Write(readRects[i].Right);
            writer.Write(readRects[i].Bottom);
        }
    }
}
