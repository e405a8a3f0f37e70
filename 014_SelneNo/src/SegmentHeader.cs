/*
 * Parses a ten-byte segment header: a kind byte that must be 3, then three 24-bit big-endian
 * values for size, start and end offset.
 */
using System;

internal sealed class SegmentHeader
{
    public byte Kind;
    public int Size;
    public int StartOffset;
    public int EndOffset;

    public SegmentHeader(byte[] data)
    {
        Kind = data[0];
        if (Kind != 3)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312652501));
        }

        // For example, bytes 0x00, 0x01, 0x02 give 258.
        Size = data[1] << 16 | data[2] << 8 | data[3];
        StartOffset = data[4] << 16 | data[5] << 8 | data[6];
        EndOffset = data[7] << 16 | data[8] << 8 | data[9];
        if (StartOffset > EndOffset)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312652445));
        }

        if (EndOffset > data.Length)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312652386));
        }
    }
}
