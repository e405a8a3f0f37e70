/*
 * Serializes a font record to binary: the descriptor header first, then size, unit, style, flags
 * and height, then the family name as a Unicode string.
 */
using System.IO;

internal sealed class HeaderRecordWriter : ComponentSerializer
{
    public HeaderRecordWriter()
    {
    }

    internal override void WriteRecord(RecordBase record, BinaryWriter writer)
    {
        // The cast throws InvalidCastException for any record that is not a FontSpec.
        var font = (FontSpec)record;
        HeaderWriter2.WriteHeader(((Descriptor)font).GetHeader(), writer);
        writer.Write(font.GetFontSize());
        // Unit and style enums are written as uint so each takes four bytes.
        writer.Write((uint)font.GetUnit());
        writer.Write((uint)font.GetStyle());
        writer.Write(font.GetFlags());
        writer.Write(font.GetHeight());
        BinaryHelpers2.WriteUnicodeString(font.GetFamilyName(), writer);
    }
}
