/*
 * Encodes a row as the runs of bytes that differ from the previous row, after optional channel
 * reordering. Each run of one to eight bytes gets a header byte. Its top three bits hold the run
 * length minus one and its low five bits hold the skipped-byte gap, with extra gap bytes when the
 * gap exceeds 30. The encoded row replaces previousRow, so calls must come in row order.
 */
using System;

/// <summary>
/// Compresses rows by encoding the bytes that differ from the previous row.
/// </summary>
internal sealed class RunLengthEncoder
{
    internal byte[] previousRow;
    internal int blockSize;
    internal byte[] buffer;

    public RunLengthEncoder(int blockSize)
    {
        this.blockSize = blockSize;
        // Because the previous row starts as zeros, any nonzero byte in the first row counts as
        // changed.
        previousRow = new byte[blockSize];
        buffer = new byte[blockSize * 2];
    }

    public RunLengthEncoder(int blockSize, byte[] previousRow)
    {
        this.blockSize = blockSize;
        this.previousRow = previousRow;
        buffer = new byte[blockSize * 2];
    }

    public byte[] Encode(byte[] row, int offset, bool reverse, int channels)
    {
        int outIndex = 0;
        int gap = 0;
        int count, headerOffset;
        int lastEnd = 0;
        row = ReverseChannels(row, offset, blockSize, reverse, channels);
        int position = 0;
        while (position < blockSize)
        {
            if (row[position] != previousRow[position])
            {
                byte[] changed = new byte[8];
                count = 0;
                int start = position;
                // A run ends at the first unchanged byte or after 8 bytes. A longer change
                // continues as a new run with gap 0.
                for (; count < 8 && position < blockSize; count++, position++)
                {
                    if (row[position] == previousRow[position])
                    {
                        break;
                    }

                    changed[count] = row[position];
                }

                gap = start - lastEnd;
                headerOffset = gap;
                bool extended = false;
                // Gaps up to 30 fit in the header, and 31 marks an extended gap. For example, a
                // gap of 300 becomes header offset 31, then one 255 byte, then 14.
                if (gap > 30)
                {
                    headerOffset = 31;
                    extended = true;
                }

                gap -= headerOffset;
                buffer[outIndex] = MakeHeader(count, headerOffset);
                outIndex++;
                if (extended)
                {
                    while (gap > 254)
                    {
                        headerOffset = 255;
                        gap -= headerOffset;
                        buffer[outIndex] = (byte)headerOffset;
                        outIndex++;
                    }

                    buffer[outIndex] = (byte)gap;
                    outIndex++;
                }

                Array.Copy(changed, 0, buffer, outIndex, count);
                outIndex += count;
                lastEnd = position;
            }
            else
            {
                position++;
            }
        }

        byte[] result = new byte[outIndex];
        Array.Copy(buffer, 0, result, 0, outIndex);
        // Only the used part of the scratch buffer is cleared, ready for the next call.
        ArrayHelpers3.Fill(buffer, 0, outIndex, (byte)0);
        previousRow = row;
        return result;
    }

    private byte MakeHeader(int count, int offset)
    {
        // With count 8 and offset 31 this gives 224 | 31 = 255, so the header always fits in a
        // byte.
        return (byte)((count - 1) << 5 | offset);
    }

    public static byte[] ReverseChannels(byte[] data, int offset, int length, bool reverse, int channels)
    {
        byte[] result = new byte[length];
        // Swaps bytes 0 and 2 of each pixel and copies the rest. When reversing, length must be a
        // multiple of channels, or the last pixel indexes past the end.
        if (reverse && channels >= 3)
        {
            for (int k = 0; k < length; k += channels)
            {
                result[k] = data[offset + k + 2];
                result[k + 1] = data[offset + k + 1];
                result[k + 2] = data[offset + k];
                for (int c = 3; c < channels; c++)
                {
                    result[k + c] = data[offset + k + c];
                }
            }

            return result;
        }

        Array.Copy(data, offset, result, 0, length);
        return result;
    }
}
