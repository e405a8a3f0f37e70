/*
 * Reads and writes an EMF+ solid brush as one 32-bit ARGB integer through Int32IO. The two methods
 * consume or produce exactly that one value.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBrushSerializer
{
    public static EmfPlusSolidBrushData ReadSolidBrushData(BinaryReader reader)
    {
        var solidBrush = new EmfPlusSolidBrushData
        {
            SolidArgb32Color = Int32IO.ReadInt(reader)
        };

        return solidBrush;
    }

    public static void WriteSolidBrushData(EmfPlusSolidBrushData data, BinaryWriter writer)
    {
        Int32IO.WriteInt(data.SolidArgb32Color, writer);
    }
}
