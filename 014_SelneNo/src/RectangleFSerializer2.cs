#nullable disable
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

using System.IO;

internal sealed class RectangleFSerializer2
{
    public static SelneNo.RectangleF ReadRectangleF(BinaryReader reader)
    {
        float x = reader.ReadSingle(), y = reader.ReadSingle(), width = reader.ReadSingle(), height = reader.ReadSingle();
        return new SelneNo.RectangleF(x, y, width, height);
    }

    public static void WriteRectangleF(SelneNo.RectangleF rectangle, BinaryWriter writer)
    {
        writer.Write((float)rectangle.X);
        writer.Write((float)rectangle.Y);
        writer.Write((float)rectangle.Width);
        writer.Write((float)rectangle.Height);
    }

    public static SelneNo.RectangleF[] ReadRectangleFArray(int length, BinaryReader reader)
    {
        SelneNo.RectangleF[] rectangles = new SelneNo.RectangleF[length];
        for (int i = 0; i < rectangles.Length; i++)
        {
            rectangles[i] = new SelneNo.RectangleF(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
        return rectangles;
    }

    public static void WriteRectangleFArray(SelneNo.RectangleF[] rectangles, BinaryWriter writer)
    {
        for (int i = 0; i < rectangles.Length; i++)
        {
            writer.Write((float)rectangles[i].X);
            writer.Write((float)rectangles[i].Y);
            writer.Write((float)rectangles[i].Width);
            writer.Write((float)rectangles[i].Height);
        }
    }
}
