/*
 * Reads a bitmap header of four 16-bit values and a mode byte, then a payload whose size
 * ReadEntity derives from the header and ReadHeader fixes at 4 bytes.
 */
using System.IO;

internal sealed class DwfBitmapReader : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader reader)
    {
        HeaderRecord header = new HeaderRecord();
        header.SetWidth(reader.ReadInt16());
        header.SetHeight(reader.ReadInt16());
        header.SetPitch(reader.ReadInt16());
        header.SetChannelCount(reader.ReadInt16());
        header.SetMode(reader.ReadByte());
        // (height × GetReserved() + 15) >> 4 << 1 rounds up to 2 bytes per started 16, then
        // multiplies by pitch. Height 10, reserved 1 and pitch 5 give 1 << 1 = 2, times 5 = 10
        // bytes.
        int size = ((header.GetHeight() * header.GetReserved() + 15 >> 4 << 1) * header.GetPitch());
        header.SetPayload(reader.ReadBytes(size));
        return header;
    }

    internal HeaderRecord ReadHeader(BinaryReader reader)
    {
        HeaderRecord header = new HeaderRecord();
        header.SetWidth(reader.ReadInt16());
        header.SetHeight(reader.ReadInt16());
        header.SetPitch(reader.ReadInt16());
        header.SetChannelCount(reader.ReadInt16());
        header.SetMode(reader.ReadByte());
        header.SetPayload(reader.ReadBytes(4));
        return header;
    }
}
