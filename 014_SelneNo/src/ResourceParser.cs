/*
 * Chunk reader whose GetCount reports 1032. It parses a big-endian block into a ColorTableBlock:
 * three ints for resolution unit, horizontal dpi and vertical dpi, then an entry count, then five
 * bytes for each entry.
 */
using System;

[Label]
internal sealed class ResourceParser : IChunkReader2
{
    public ResourceParser()
    {
    }

    public int GetCount()
    {
        return 1032;
    }

    public BinaryRecord ReadChunk(Byte[] data)
    {
        ColorTableBlock result;

        result = new ColorTableBlock();

        // The four header ints need at least 16 bytes.
        if (data.Length < 16)
        {
            throw new PsdFormatException(StringTable.GetString(1522749273), result);
        }

        result.SetResolutionUnit(BigEndianConverter.ReadBigEndianInt32(data, 0));
        result.SetHorizontalDpi(BigEndianConverter.ReadBigEndianInt32(data, 4));
        result.SetVerticalDpi(BigEndianConverter.ReadBigEndianInt32(data, 8));
        Int32 colorsCount = BigEndianConverter.ReadBigEndianInt32(data, 12);
        // The rest of the block must be exactly five bytes per entry; e.g. 3 entries need 31 bytes
        // in all.
        if (data.Length - 16 != colorsCount * 5)
        {
            throw new PsdFormatException(StringTable.GetString(1522749207), result);
        }

        RecordHeader[] colors;
        colors = new RecordHeader[colorsCount];

        Int32 index;
        for (index = 0; index < colorsCount; index++)
        {
            RecordHeader header = new RecordHeader();

            // The first four bytes of each entry are divided by 32 to give the count, and the
            // fifth byte becomes the owner.
            header.SetCount(BigEndianConverter.ReadBigEndianInt32(data, 16 + (index * 5)) / 32);
            header.SetOwner((RecordPayload)data[16 + (index * 5) + 4]);

            colors[index] = header;
        }

        result.Entries = colors;

        return result;
    }
}
