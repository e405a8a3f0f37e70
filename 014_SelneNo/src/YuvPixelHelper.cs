/*
 * Reads pixel rectangles from a PixelBufferBase's signed byte data as packed ARGB ints, and
 * converts 3-byte YUV pixels to RGB in place. Byte positions are (ComputeOffset(row) + column)
 * times the GetBitsPerPixel value, which acts as bytes per pixel. Both read loops throw
 * OperationInterruptedException once the thread's InterruptMonitor reports an interrupt.
 */
using System;
using SelneNo.Multithreading;
using SelneNo.CoreExceptions;

static class YuvPixelHelper
{
    public static void ReadRgbPixels(int left, int top, int width, int height, int[] pixels, int startIndex, int stride, PixelBufferBase source)
    {
        int rowIndex;
        sbyte[] data;
        int position;
        int bottomUpPosition;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        // Rows are walked downward from stored row GetHeight() - top - 1. For example, buffer
        // height 100, top 0 and height 2 read stored rows 99 and 98.
        int startRow = source.GetHeight() - top;
        rowIndex = startIndex;
        int pixelSize = source.GetBitsPerPixel();
        int row;
        int bottomUpRow;
        int pixelIndex;
        int remaining;
        int bottomUpRemaining;
        // These three values serve as the byte offsets of red, green and blue within a pixel.
        int redOffset = source.GetRowCount();
        int greenOffset = source.GetLineCount();
        int blueOffset = source.GetBytesPerRow();
        data = source.GetData();
        if (!source.IsBottomUp())
        {
            for (row = startRow; row > startRow - height; row--)
            {
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.GetString(1523010674));
                }
                pixelIndex = rowIndex;
                position = (source.ComputeOffset(row - 1) + left) * pixelSize;
                remaining = width;
                while (remaining > 0)
                {
                    // The bytes are signed, so each shift sign-extends and the masks remove those
                    // extra bits; a red of -1 gives 0xFF0000. Alpha is forced to 0xFF.
                    pixels[pixelIndex] = unchecked((int)0xFF000000) | (int)(0xFF0000) & data[position + redOffset] << 16 | (int)(0xFF00) & data[position + greenOffset] << 8 | 0xFF & data[position + blueOffset];
                    remaining--;
                    position += pixelSize;
                    pixelIndex++;
                }
                rowIndex += stride;
            }
            return;
        }
        for (bottomUpRow = startRow; bottomUpRow > startRow - height; bottomUpRow--)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }
            bottomUpPosition = (source.ComputeOffset(bottomUpRow - 1) + left) * pixelSize;
            int targetIndex = rowIndex;
            bottomUpRemaining = width;
            while (bottomUpRemaining > 0)
            {
                sbyte red = data[bottomUpPosition + redOffset];
                sbyte green = data[bottomUpPosition + greenOffset];
                sbyte blue = data[bottomUpPosition + blueOffset];
                // Bottom-up buffers visit the same rows; only the packing differs, using the hash
                // code of PackArgb's result.
                pixels[targetIndex++] = source.PackArgb(red, green, blue).GetHashCode();
                bottomUpRemaining--;
                bottomUpPosition += pixelSize;
            }
            rowIndex += stride;
        }
    }

    public static void ConvertYuvToRgb(PixelBufferBase buffer, int count, ref int offset)
    {
        sbyte[] data = buffer.GetData();
        // Only buffers with 3 bytes per pixel that are not bottom-up are accepted.
        if (buffer.GetBitsPerPixel() != 3 || buffer.IsBottomUp())
        {
            throw new SystemException(StringTable.GetString(1522925438));
        }
        // Converts count pixels in place and leaves offset count * 3 bytes further on, just past
        // the last pixel.
        while (count-- > 0)
        {
            int luma = data[offset];
            int blueDifference = data[offset + 1];
            sbyte redDifference = data[offset + 2];
            int scaledRed = redDifference + (redDifference >> 1);
            // Luma is signed, so adding 128 recentres it, and the shifts round down (-3 >> 1 is
            // -2). With luma 0, blue difference 0 and red difference 10, scaledRed is 15 and the
            // output bytes are 128, 121 and 143.
            int baseValue = luma + 128 - (blueDifference >> 2);
            int first = baseValue + (blueDifference << 1);
            // The value is clamped to 0..255 before the cast, so 255 is stored as the bit pattern
            // of sbyte -1.
            data[offset++] = (sbyte)(first < 255 ? first > 0 ? first : 0 : 255);
            int second = baseValue - (scaledRed >> 1);
            data[offset++] = (sbyte)(second < 255 ? second > 0 ? second : 0 : 255);
            int third = luma + 128 + scaledRed;
            data[offset++] = (sbyte)(third < 255 ? third > 0 ? third : 0 : 255);
        }
    }

    internal static int GetPixelOffset(PixelBufferBase buffer, int row, int column)
    {
        return (buffer.ComputeOffset(row) + column) * buffer.GetBitsPerPixel();
    }
}
