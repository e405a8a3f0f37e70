/*
 * Reads and writes an EMF color adjustment as twelve 16-bit fields in one fixed order, from Size
 * to RedGreenTint; Read consumes 24 bytes, little-endian as BinaryReader reads them. The enum
 * fields go through short casts, and Write must list the fields in exactly the order Read takes
 * them.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfColorAdjustmentSerializer
{
    public static EmfColorAdjustment Read(BinaryReader a)
    {
        return new EmfColorAdjustment
        {
            Size = a.ReadInt16(),
            Values = (EmfColorAdjustmentEnum)a.ReadInt16(),
            IlluminantIndex = (EmfIlluminant)a.ReadInt16(),
            RedGamma = a.ReadInt16(),
            GreenGamma = a.ReadInt16(),
            BlueGamma = a.ReadInt16(),
            ReferenceBlack = a.ReadInt16(),
            ReferenceWhite = a.ReadInt16(),
            Contrast = a.ReadInt16(),
            Brightness = a.ReadInt16(),
            Colorfullness = a.ReadInt16(),
            RedGreenTint = a.ReadInt16()
        };
    }

    public static void Write(BinaryWriter a, EmfColorAdjustment b)
    {
        a.Write(b.Size);
        a.Write((short)b.Values);
        a.Write((short)b.IlluminantIndex);
        a.Write(b.RedGamma);
        a.Write(b.GreenGamma);
        a.Write(b.BlueGamma);
        a.Write(b.ReferenceBlack);
        a.Write(b.ReferenceWhite);
        a.Write(b.Contrast);
        a.Write(b.Brightness);
        a.Write(b.Colorfullness);
        a.Write(b.RedGreenTint);
    }
}
