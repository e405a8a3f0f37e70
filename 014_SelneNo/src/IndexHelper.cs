/*
 * Converts raw raster elements into packed ARGB integers, and converts three-element luma/chroma
 * pixels into clamped channel values in place. FillArgbBuffer walks image rows from the bottom
 * upward while output rows advance by buffWidth, and it checks a thread-local interrupt monitor
 * before each row. ComputeBufferIndex uses the same element-offset formula as each row start.
 */
using System;

internal static class IndexHelper
{
    public static void FillArgbBuffer(
        int offsetX,
        int offsetY,
        int numOfRecords,
        int instruction,
        int[] rgbBuffer,
        int index,
        int buffWidth,
        RasterImageBase rows)
    {
        var iMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;

        // Rows count down from the height minus offsetY, and each one reads row-1. With height
        // 100, offsetY 0 and instruction 2, the rows read are 99 and then 98, and they land in the
        // output at index and at index+buffWidth.
        var startRow = rows.GetHeight() - offsetY;
        var i = index;

        var bytesPerPixel = rows.GetBitDepth();
        var redOffset = rows.GetRedOffset();
        var greenOffset = rows.GetGreenOffset();
        var blueOffset = rows.GetBlueOffset();
        var data = rows.GetRawData();

        if (!rows.IsRampNeeded())
        {
            for (var row = startRow; row > startRow - instruction; row--)
            {
                if ((iMonitor != null) && iMonitor.IsInterrupted)
                {
                    throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }

                var u = i;
                // GetByteOffset gives a pixel index, which is multiplied by the per-pixel element
                // count; ComputeBufferIndex uses the same formula.
                var x = ((rows.GetByteOffset(row - 1) + offsetX) * bytesPerPixel);
                int remaining;
                for (remaining = numOfRecords; remaining > 0; remaining--)
                {
                    // Alpha is fixed at 0xFF, and each mask keeps eight bits of one channel, so an
                    // element of -1 shifted left by 16 contributes 0x00FF0000 rather than
                    // sign-extended high bits.
                    rgbBuffer[u] = unchecked((int)0xFF000000)
                                   | 0x00FF0000 & ((int)data[x + redOffset] << 16)
                                   | 0x0000FF00 & ((int)data[x + greenOffset] << 8)
                                   | 0x000000FF & ((int)data[x + blueOffset]);
                    x += bytesPerPixel;
                    u++;
                }

                i += buffWidth;
            }

            return;
        }

        for (var x = startRow; x > startRow - instruction; x--)
        {
            if ((iMonitor != null) && iMonitor.IsInterrupted)
            {
                throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            var specific = ((rows.GetByteOffset(x - 1) + offsetX) * bytesPerPixel);
            var target = i;
            var num = numOfRecords;
            while (num > 0)
            {
                var red = data[specific + redOffset];
                var green = data[specific + greenOffset];
                var blue = data[specific + blueOffset];

                // Images that need a ramp take the pixel value from ComposeArgb through
                // GetHashCode instead of the fixed opaque packing.
                rgbBuffer[target] = rows.ComposeArgb(red, green, blue).GetHashCode();
                target++;
                num--;
                specific += bytesPerPixel;
            }

            i += buffWidth;
        }
    }

    public static void ConvertYccRow(RasterImageBase rows, int instruction, ref int index)
    {
        // Only three elements per pixel with no ramp is accepted; anything else throws
        // SystemException before the data is touched.
        if (rows.GetBitDepth() != 3 || rows.IsRampNeeded())
        {
            throw new SystemException(StringDecoder.DecodeString(312516316));
        }

        var data = rows.GetRawData();

        // Converts instruction pixels and advances the caller's index by three per pixel, so it
        // ends just past the last converted pixel.
        while (instruction-- > 0)
        {
            var luma = data[index];
            var chromaA = data[index + 1];
            var chromaB = data[index + 2];
            var scaledChromaB = (chromaB + (chromaB >> 1));

            var common = luma + 128 - (chromaA >> 2);
            var first = common + (chromaA << 1);
            // Each result is clamped to 0..255 before the signed cast; luma, chromaA and chromaB
            // all 0 give 128 for every channel, which the cast stores as -128.
            data[index++] = (sbyte)((first < 255) ? ((first > 0) ? first : 0) : 255);

            var second = common - (scaledChromaB >> 1);
            data[index++] = (sbyte)((second < 255) ? ((second > 0) ? second : 0) : 255);

            var third = luma + 128 + scaledChromaB;
            data[index++] = (sbyte)((third < 255) ? ((third > 0) ? third : 0) : 255);
        }
    }

    internal static int ComputeBufferIndex(RasterImageBase rows, int instruction, int i)
    {
        var value = rows.GetByteOffset(instruction);
        var swath = rows.GetBitDepth();

        // With a row offset of 10, i of 2 and three elements per pixel, the result is 36.
        return (value + i)*swath;
    }
}
