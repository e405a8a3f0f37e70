/*
 * Reads and writes an EMF+ string format object field by field through BinaryReader and
 * BinaryWriter, in one fixed order that the two methods mirror, so a change to one must be made in
 * the other. The fixed fields end with the tab stop and range counts, and StringFormatSerializer2
 * then handles the trailing data.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class StringFormatCodec
{
    public static EmfPlusStringFormat ReadStringFormat(BinaryReader reader)
    {
        EmfPlusStringFormat format = new EmfPlusStringFormat();
        format.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        // Flags are read as a signed int and reinterpreted as unsigned, and written back the same
        // way, so the high bit survives the round trip.
        format.StringFormatFlags = (EmfPlusStringFormatFlags)(uint)reader.ReadInt32();
        // Language ids go through LanguageIds on read but are written back as plain ints.
        format.Language = LanguageIds.ToLanguageIdentifier(reader.ReadInt32());
        format.StringAlignment = (EmfPlusStringAlignment)reader.ReadInt32();
        format.LineAlign = (EmfPlusStringAlignment)reader.ReadInt32();
        format.DigitSubstitution = (EmfPlusStringDigitSubstitution)reader.ReadInt32();
        format.DigitLanguage = LanguageIds.ToLanguageIdentifier(reader.ReadInt32());
        format.FirstTabOffset = reader.ReadSingle();
        format.HotkeyPrefix = (EmfPlusHotkeyPrefix)reader.ReadInt32();
        format.LeadingMargin = reader.ReadSingle();
        format.TrailingMargin = reader.ReadSingle();
        format.Tracking = reader.ReadSingle();
        format.Trimming = (EmfPlusStringTrimming)reader.ReadInt32();
        // The counts are stored on format before the trailing data is read, and format is passed
        // to the serializer along with the reader.
        format.TabstopCount = reader.ReadInt32();
        format.RangeCount = reader.ReadInt32();
        format.StringFormatData = StringFormatSerializer2.ReadStringFormatData(format, reader);
        return format;
    }

    public static void WriteStringFormat(EmfPlusStringFormat format, BinaryWriter writer)
    {
        EmfPlusVersionCodec.WriteGraphicsVersion(format.Version, writer);
        writer.Write((int)(uint)format.StringFormatFlags);
        writer.Write((int)format.Language);
        writer.Write((int)format.StringAlignment);
        writer.Write((int)format.LineAlign);
        writer.Write((int)format.DigitSubstitution);
        writer.Write((int)format.DigitLanguage);
        writer.Write((float)format.FirstTabOffset);
        writer.Write((int)format.HotkeyPrefix);
        writer.Write((float)format.LeadingMargin);
        writer.Write((float)format.TrailingMargin);
        writer.Write((float)format.Tracking);
        writer.Write((int)format.Trimming);
        writer.Write(format.TabstopCount);
        writer.Write(format.RangeCount);
        StringFormatSerializer2.WriteStringFormatData(format.StringFormatData, format, writer);
    }
}
