/*
 * Reads and writes an EMF+ font object in a fixed order: graphics version, em size, size unit,
 * style flags, a reserved 32-bit field, then the family name preceded by its length.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusFontSerializer
{
    public static EmfPlusFont ReadFont(BinaryReader reader)
    {
        int version;

        var font = new EmfPlusFont();

        font.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        font.EmSize = reader.ReadSingle();
        font.SizeUnit = (EmfPlusUnitType) reader.ReadInt32();
        font.FontStyleFlags = (EmfPlusFontStyleFlags) reader.ReadInt32();

        reader.ReadInt32();

        // This value is the family-name length, matching what WriteFont stores as the encoded byte
        // count halved, i.e. in two-byte units; it is passed to anfo with the reader.
        version = reader.ReadInt32();

        font.FamilyName = AlignmentHelper.anfo(version, reader);

        return font;
    }

    public static void WriteFont(EmfPlusFont font, BinaryWriter writer)
    {
        EmfPlusVersionCodec.WriteGraphicsVersion(font.Version, writer);
        writer.Write((float) font.EmSize);
        writer.Write((int) font.SizeUnit);
        writer.Write((int) font.FontStyleFlags);
        writer.Write(0);
        byte[] array = AlignmentHelper.anfq(font.FamilyName);
        writer.Write(array.Length / 2);
        writer.Write(array, 0, array.Length);
    }
}
