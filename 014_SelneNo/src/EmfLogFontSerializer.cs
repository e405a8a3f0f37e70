/*
 * Reads and writes a logical font with a BinaryReader or BinaryWriter: five 32-bit integers, eight
 * single bytes, a face name block, then eight bytes that are passed over. The two static methods
 * keep the same field order, and a font written by WriteLogFont reads back through ReadLogFont
 * only while both keep it.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System.IO;

internal sealed class EmfLogFontSerializer
{
    public static EmfLogFont ReadLogFont(BinaryReader reader)
    {
        var instance = new EmfLogFont
        {
            Height = reader.ReadInt32(),
            Width = reader.ReadInt32(),
            Escapement = reader.ReadInt32(),
            Orientation = reader.ReadInt32(),
            Weight = (EmfLogFontWeight)reader.ReadInt32(),
            Italic = reader.ReadByte(),
            Underline = reader.ReadByte(),
            Strikeout = reader.ReadByte(),
            CharSet = (WmfCharacterSet)reader.ReadByte(),
            OutPrecision = (WmfOutPrecision)reader.ReadByte(),
            ClipPrecision = (WmfClipPrecisionFlags)reader.ReadByte(),
            Quality = (WmfFontQuality)reader.ReadByte(),
            PitchAndFamily = new WmfPitchAndFamily(reader.ReadByte())
        };

        // The face name is taken from a fixed 64-byte block and decoded by AlignmentHelper, so the
        // reader moves past all 64 bytes whatever the name's length.
        var reservedField = reader.ReadBytes(64);
        instance.Facename = AlignmentHelper.DecodeFaceName(reservedField);
        // Eight more bytes after the name are skipped, not stored in the font.
        AlignmentHelper.Skip(reader, 8);

        return instance;
    }

    public static void WriteLogFont(BinaryWriter writer, EmfLogFont logFont)
    {
        WmfPitchAndFamily pitchAndFamily = logFont.PitchAndFamily;

        writer.Write(logFont.Height);
        writer.Write(logFont.Width);
        writer.Write(logFont.Escapement);
        writer.Write(logFont.Orientation);
        writer.Write((int)logFont.Weight);
        writer.Write(logFont.Italic);
        writer.Write(logFont.Underline);
        writer.Write(logFont.Strikeout);
        writer.Write((byte)logFont.CharSet);
        writer.Write((byte)logFont.OutPrecision);
        writer.Write((byte)logFont.ClipPrecision);
        writer.Write((byte)logFont.Quality);
        writer.Write(pitchAndFamily.ToByte());
        // The bytes from EncodeFaceName must fill the same 64 bytes that ReadLogFont consumes, or
        // every later field read back is shifted.
        writer.Write(AlignmentHelper.EncodeFaceName(logFont.Facename));
        AlignmentHelper.Skip(writer, 8);
    }
}
