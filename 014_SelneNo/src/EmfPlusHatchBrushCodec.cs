/*
 * Reads and writes an EMF+ hatch brush as three fields: hatch style, then foreground color, then
 * background color. ReadHatchBrush and WriteHatchBrush use the same field order.
 */
using System.IO;

internal static class EmfPlusHatchBrushCodec
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusHatchBrushData ReadHatchBrush(BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusHatchBrushData hatchBrushData = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusHatchBrushData();
        // The style is read as a raw Int32 and cast, and an enum cast does not check its value, so
        // undefined styles are kept rather than rejected.
        hatchBrushData.HatchStyle = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusHatchStyle)reader.ReadInt32();
        hatchBrushData.ForeArgb32Color = BinaryIntIO.ReadInt(reader);
        hatchBrushData.BackArgb32Color = BinaryIntIO.ReadInt(reader);
        return hatchBrushData;
    }

    public static void WriteHatchBrush(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusHatchBrushData brushData, BinaryWriter writer)
    {
        writer.Write((int)brushData.HatchStyle);
        BinaryIntIO.WriteInt(brushData.ForeArgb32Color, writer);
        BinaryIntIO.WriteInt(brushData.BackArgb32Color, writer);
    }
}
