/*
 * Reads and writes an EMF+ solid brush as a single integer ARGB color. Both directions go through
 * BinaryIntIO, so the read and the write mirror each other.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class SolidBrushSerializer 
{
    public static EmfPlusSolidBrushData ReadSolidBrush(BinaryReader reader)
    {
        var data = new EmfPlusSolidBrushData();
        data.SolidArgb32Color = BinaryIntIO.ReadInt(reader);
        return data;
    }

    public static void WriteSolidBrush(EmfPlusSolidBrushData data, BinaryWriter writer)
    {
        BinaryIntIO.WriteInt(data.SolidArgb32Color, writer);
    }
}
