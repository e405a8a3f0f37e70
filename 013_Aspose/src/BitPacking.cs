using System;

/// <summary>
/// A helper class to work with 1bpp image data formats.
/// </summary>
internal static class BitPacking
{
    /// <summary>
    /// Packs image data defined by integer array row-per-row.
    /// </summary>
    public static byte[] PackSamples(int[] data, int width, int height)
    {
        // Rows are padded to 32 bits, so a 33-pixel row takes 64 bits, which is 8 bytes.
        int alignedWidth = RoundUpTo32(width);
        byte[] res = new byte[ComputeRowBytes(width, height)];
        var bits = new bool[alignedWidth];
        for (int h = 0; h < height; h++)
        {
            int lineOffset = h * width;
            for (int elem = 0, index = 0; elem < width; elem++, index++)
            {
                // A pixel becomes a set bit when its alpha byte is 0, so only fully transparent
                // pixels are marked.
                bits[index] = (((data[lineOffset + elem]) >> 24) == 0);
            }
            // Rows are written bottom-up: the first input row goes to the last output row.
            int destoff = (height - h - 1) * alignedWidth / 8;
            Array.Copy(BoolBitCodec.GetBytes(bits, true), 0, res, destoff, alignedWidth / 8);
        }
        return res;
    }

    /// <summary>
    /// Unpacks image data into a bool array of width bits, row-per-row.
    /// </summary>
    public static bool[] UnpackBits(byte[] buffer, int width, int height)
    {
        int sizeOfImage = RoundUpTo32(width) * height / 8;
        // The bit data is taken from the end of the buffer, so any leading header bytes are
        // skipped.
        int startOffset = buffer.Length - sizeOfImage;

        byte[] bytes = new byte[sizeOfImage];
        Array.Copy(buffer, startOffset, bytes, 0, sizeOfImage);
        return BoolBitCodec.GetBits(BoolBitCodec.Mirror(BoolBitCodec.Transpose(BoolBitCodec.Convert(bytes), height, width)));
    }

    /// <summary>
    /// Packs image data defined by bool array of width bits, row-per-row.
    /// </summary>
    public static byte[] PackBits(bool[] data, int width, int height)
    {
        int alignedWidth = RoundUpTo32(width);
        byte[] res = new byte[ComputeRowBytes(width, height)];
        for (int h = 0; h < height; h++)
        {
            bool[] bits;
            int lineOffset = h * width;
            bits = new bool[alignedWidth];
            for (int elem = 0, index = 0; elem < width; elem++, index++)
            {
                bits[index] = data[lineOffset + elem];
            }
            int destoff = (height - h - 1) * alignedWidth / 8;
            Array.Copy(BoolBitCodec.GetBytes(bits, true), 0, res, destoff, alignedWidth / 8);
        }
        return res;
    }

    public static int ComputeRowBytes(int width, int height)
    {
        return RoundUpTo32(width) * height / 8;
    }

    public static int RoundUpTo32(int width)
    {
        // Rounds up one step at a time, so width 1 recurses 31 times; negative widths round toward
        // zero instead.
        if (width % 32 != 0)
        {
            return RoundUpTo32(width + 1);
        }

        return width;
    }
}
