/*
 * Reads and writes an EMF+ hatch brush body as three 32-bit values: hatch style, then foreground
 * color, then background color.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Reads and writes EMF+ hatch brush data.
/// </summary>
internal static class HatchBrushSerializer
{
    public static EmfPlusHatchBrushData ReadHatchBrushData(BinaryReader reader)
    {
        return new EmfPlusHatchBrushData
        {
            HatchStyle = (EmfPlusHatchStyle)reader.ReadInt32(),
            ForeArgb32Color = Int32IO.ReadInt(reader),
            BackArgb32Color = Int32IO.ReadInt(reader)
        };
    }

    public static void WriteHatchBrushData(EmfPlusHatchBrushData value, BinaryWriter writer)
    {
        // The write order must stay the same as in ReadHatchBrushData, which reads the fields in
        // this order.
        writer.Write((int)value.HatchStyle);
        Int32IO.WriteInt(value.ForeArgb32Color, writer);
        Int32IO.WriteInt(value.BackArgb32Color, writer);
    }
}
