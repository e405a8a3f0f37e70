/*
 * Packs one bit per pixel into rows padded to a multiple of 32 bits and unpacks such data back
 * into a flat bool array. PackArgbRows sets a pixel's bit when its top (alpha) byte is zero, and
 * PackBoolRows copies the given flags. Both write the rows bottom-up, so the first input row lands
 * in the last row slot of the output. GetPackedSize gives the byte count that both packers
 * allocate and that UnpackRows reads.
 */
using System;

/// <summary>
/// BitOperation helper class.
/// </summary>
internal static class BitPacker
{
    public static byte[] PackArgbRows(int[] pixels, int width, int height)
    {
        int row, column;
        int paddedWidth = RoundUpTo32(width);
        int bitIndex;
        byte[] result = new byte[GetPackedSize(width, height)];
        // This one buffer serves every row. Bits 0..width-1 are overwritten on each pass, and the
        // padding bits past width are never written, so they stay false.
        var rowBits = new bool[paddedWidth];
        for (row = 0; row < height; row++)
        {
            int rowStart = row * width;
            column = 0;
            bitIndex = 0;
            while (column < width)
            {
                rowBits[bitIndex] = (((pixels[rowStart + column]) >> 24) == 0);
                column++; bitIndex++;
            }
            // The rows are stored in reverse order. For example, width 10 gives paddedWidth 32,
            // and with height 3, row 0 goes to byte offset (3-0-1)*32/8 = 8, which is the last
            // 4-byte slot.
            int offset = ((height - row - 1) * paddedWidth) / 8;
            Array.Copy(BitPacking.PackBits(rowBits, true), 0, result, offset, paddedWidth / 8);
        }
        return result;
    }
    public static bool[] UnpackRows(byte[] data, int width, int height)
    {
        int size = (RoundUpTo32(width) * height) / 8;
        // Only the last size bytes of data are used, so any leading bytes are skipped. If data is
        // shorter than size, start is negative and Array.Copy throws.
        int start = data.Length - size;
        byte[] rows = new byte[size];
        Array.Copy(data, start, rows, 0, size);
        return BitPacking.Flatten(BitPacking.ReverseBits(BitPacking.SplitRows(BitPacking.UnpackBits(rows), height, width)));
    }
    public static byte[] PackBoolRows(bool[] values, int width, int height)
    {
        int row, column;
        int paddedWidth = RoundUpTo32(width);
        int bitIndex;
        byte[] result = new byte[GetPackedSize(width, height)];
        for (row = 0; row < height; row++)
        {
            var rowBits = new bool[paddedWidth];
            int rowStart = row * width;
            column = 0;
            bitIndex = 0;
            while (column < width)
            {
                rowBits[bitIndex] = (values[rowStart + column]);
                column++; bitIndex++;
            }
            int offset = ((height - row - 1) * paddedWidth) / 8;
            Array.Copy(BitPacking.PackBits(rowBits, true), 0, result, offset, paddedWidth / 8);
        }
        return result;
    }
    public static int GetPackedSize(int width, int height)
    {
        return (RoundUpTo32(width) * height) / 8;
    }
    public static int RoundUpTo32(int value)
    {
        if (value % 32 != 0)
        {
            return RoundUpTo32(++value);
        }
        return value;
    }
}
