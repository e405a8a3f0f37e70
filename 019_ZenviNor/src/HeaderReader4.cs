/*
 * Decodes a fixed 24-byte image header from twelve 16-bit reads in strict order. The first eight
 * reads are unsigned, two of them cast to enum types, and the last four are signed.
 */
using System.IO;

internal sealed class HeaderReader4 : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        ImageHeader6 header = new ImageHeader6();
        header.SetIdentifier(reader.ReadUInt16());
        header.SetDescriptor((sbl)reader.ReadUInt16());
        header.SetLayout((uiu)reader.ReadUInt16());
        header.SetCount(reader.ReadUInt16());
        header.SetStep(reader.ReadUInt16());
        header.SetRowOffset(reader.ReadUInt16());
        header.SetColumnOffset(reader.ReadUInt16());
        header.SetStride(reader.ReadUInt16());
        // These four fields are signed, so a stored value of 0x8000 or above reads back as
        // negative.
        header.SetOriginX(reader.ReadInt16());
        header.SetOriginY(reader.ReadInt16());
        header.SetSpacingX(reader.ReadInt16());
        header.SetSpacingY(reader.ReadInt16());
        return header;
    }
}
