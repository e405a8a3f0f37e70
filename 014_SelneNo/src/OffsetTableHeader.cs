/*
 * Parses a header from the first ten bytes of content: a version byte that must be 3, then three
 * 24-bit big-endian offsets. It rejects data ranges that run backwards or past the array.
 */
using System;

internal sealed class OffsetTableHeader
{
    public byte Version;
    public int HeaderOffset;
    public int DataStart;
    public int DataEnd;

    public OffsetTableHeader(byte[] content)
    {
        // Content shorter than ten bytes throws IndexOutOfRangeException before validation
        // completes.
        this.Version = content[0];
        if (Version != 0x03)
        {
            throw new InvalidOperationException(StringTable.GetString(1523052050));
        }

        // Bytes 00 01 00 give 256.
        this.HeaderOffset = (content[1] << 16) | (content[2] << 8) | content[3];
        this.DataStart = (content[4] << 16) | (content[5] << 8) | content[6];
        this.DataEnd = (content[7] << 16) | (content[8] << 8) | content[9];

        if (this.DataStart > this.DataEnd)
        {
            throw new InvalidOperationException(StringTable.GetString(1523052266));
        }
        else if (this.DataEnd > content.Length)
        {
            throw new InvalidOperationException(StringTable.GetString(1523052173));
        }
    }
}
