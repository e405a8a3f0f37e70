/*
 * Reads and writes a logical brush as a 32-bit style, then a color through ColorIO, then a 32-bit
 * hatch. Writing uses the same field order, so the two methods mirror each other.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfLogBrushSerializer
{
    public static EmfLogBrushEx ReadLogBrush(BinaryReader reader) => new EmfLogBrushEx()
    {
        BrushStyle = (SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle)reader.ReadInt32(),
        Argb32ColorRef = ColorIO.ReadColor(reader),
        BrushHatch = (SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle)reader.ReadInt32()
    };

    public static void WriteLogBrush(BinaryWriter writer, EmfLogBrushEx brush)
    {
        writer.Write((int)brush.BrushStyle);
        ColorIO.WriteColor(writer, brush.Argb32ColorRef);
        writer.Write((int)brush.BrushHatch);
    }
}
