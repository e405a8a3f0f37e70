/*
 * Converts an EmfColorAdjustment to and from twelve consecutive little-endian 16-bit fields, with
 * the two enum fields stored as their short values. Read and Write walk the fields in the same
 * order, so any change to one must be mirrored in the other.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfColorAdjustmentSerializer
{
    /// <summary>
    /// Consumes 24 bytes; if the stream ends early, BinaryReader throws and no partly filled object
    /// is returned.
    /// </summary>
    public static EmfColorAdjustment Read(BinaryReader a)
    {
        EmfColorAdjustment b = new EmfColorAdjustment();
        b.Size = a.ReadInt16();
        b.Values = (SelneNo.FileFormats.Emf.Emf.Consts.EmfColorAdjustmentEnum)a.ReadInt16();
        b.IlluminantIndex = (SelneNo.FileFormats.Emf.Emf.Consts.EmfIlluminant)a.ReadInt16();
        b.RedGamma = a.ReadInt16();
        b.GreenGamma = a.ReadInt16();
        b.BlueGamma = a.ReadInt16();
        b.ReferenceBlack = a.ReadInt16();
        b.ReferenceWhite = a.ReadInt16();
        b.Contrast = a.ReadInt16();
        b.Brightness = a.ReadInt16();
        b.Colorfullness = a.ReadInt16();
        b.RedGreenTint = a.ReadInt16();
        return b;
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
