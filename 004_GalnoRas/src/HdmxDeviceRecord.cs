/*
 * Reads and writes one device record made of a pixel size byte, a maximum width byte and one width
 * byte per glyph. The record size given by the caller may exceed that length, and any excess is
 * skipped as padding.
 */
using System;

internal sealed class HdmxDeviceRecord
{
    internal byte pixelSize;

    internal byte maxWidth;

    internal byte[] widths;

    internal static HdmxDeviceRecord Read(BinaryStreamReader2 reader, int glyphCount, int recordSize)
    {
        // recordSize must cover at least glyphCount + 2 bytes, and any extra is skipped after the
        // widths. For example, 5 glyphs in an 8-byte record need 7 bytes and skip 1.
        if (recordSize < HdmxDeviceRecord.GetRecordLength(glyphCount))
        {
            throw new InvalidOperationException("Wrong hdmx device record size.");
        }
        HdmxDeviceRecord record = new HdmxDeviceRecord
        {
            pixelSize = reader.ReadUInt8(),
            maxWidth = reader.ReadUInt8(),
            widths = reader.ReadBytes(glyphCount)
        };
        reader.BaseStream.Position += recordSize - HdmxDeviceRecord.GetRecordLength(glyphCount);
        return record;
    }

    internal void Write(BigEndianWriter writer, int recordSize)
    {
        if (recordSize < HdmxDeviceRecord.GetRecordLength(this.widths.Length))
        {
            throw new InvalidOperationException("Wrong hdmx device record size.");
        }
        this.WriteHeader(writer);
        writer.Write(this.widths);
        // Padding is passed over by moving the stream position, not by writing bytes.
        writer.GetStream().Position += recordSize - this.GetSize();
    }

    internal void WriteHeader(BigEndianWriter writer)
    {
        writer.Write(this.pixelSize);
        writer.Write(this.maxWidth);
    }

    internal int GetSize()
    {
        return HdmxDeviceRecord.GetRecordLength(this.widths.Length);
    }

    internal static int GetRecordLength(int glyphCount)
    {
        return glyphCount + 2;
    }
}
