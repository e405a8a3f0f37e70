/*
 * Converts between pixel masks and packed 1-bit rows, with each row padded to a multiple of 32
 * bits and rows stored bottom-up, so the image's first row comes last. The pack methods build one
 * padded bool row at a time for BitPacking.PackBits, and UnpackBits goes back through BitPacking's
 * unpack, row-split, reverse and flatten steps.
 */
using System;

internal static class BitPacker2
{
    public static byte[] PackBitsFromInts(int[] values, int width, int height)
    {
        int paddedStride = GetPaddedWidth(width);
        var bytes = new byte[GetRowByteCount(width, height)];
        // Reused across rows; entries past width are never written, so the padding bits stay
        // false.
        var alpha = new bool[paddedStride];
        for (int y = 0; y < height; y++)
        {
            int line = y * width;
            for (var x = 0; x < width; x++)
            {
                alpha[x] = (values[line + x] >> 24) == 0;
            }
            // Row y lands (height - y - 1) rows from the start: width 10 pads to 32 bits, which is
            // 4 bytes a row, so with height 3 row 0 goes to offset 8.
            Array.Copy(BitPacking.PackBits(alpha, true), 0, bytes, (height - y - 1) * paddedStride / 8, paddedStride / 8);
        }

        return bytes;
    }

    public static bool[] UnpackBits(byte[] bytes, int width, int height)
    {
        int size = GetPaddedWidth(width) * height / 8;
        // Only the last size bytes are read, so any bytes before them are ignored.
        int start = bytes.Length - size;
        byte[] source = new byte[size];
        Array.Copy(bytes, start, source, 0, size);

        return BitPacking.Flatten(BitPacking.ReverseBits(BitPacking.SplitIntoRows(BitPacking.UnpackBits(source), height, width)));
    }

    public static byte[] PackBitsFromBools(bool[] values, int width, int height)
    {
        int paddedStride = GetPaddedWidth(width);
        var bytes = new byte[GetRowByteCount(width, height)];
        for (int y = 0; y < height; y++)
        {
            int line = y * width;
            var alpha = new bool[paddedStride];
            for (int x = 0; x < width; x++)
            {
                alpha[x] = values[line + x];
            }
            Array.Copy(BitPacking.PackBits(alpha, true), 0, bytes, (height - y - 1) * paddedStride / 8, paddedStride / 8);
        }

        return bytes;
    }

    public static int GetRowByteCount(int width, int height)
    {
        // This is the byte count for all rows, not one: width 10 and height 3 give 32 * 3 / 8 =
        // 12.
        int stride = GetPaddedWidth(width) * height / 8;
        return stride;
    }

    public static int GetPaddedWidth(int width)
    {
        int paddedStride = width;
        // Rounds up to the next multiple of 32, so 33 becomes 64, while 32 and 0 stay as they are.
        while (paddedStride % 32 != 0)
        {
            paddedStride += 1;
        }
        return paddedStride;
    }
}
