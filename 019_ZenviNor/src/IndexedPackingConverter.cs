/*
 * Converts 3-byte YCbCr pixels to ARGB through the inherited lookup tables, maps each to its
 * nearest palette entry, and packs the indices into output bytes SourceBitsPerPixel bits each,
 * highest bits first. OnInitialized must run before any conversion, because it builds the cached
 * palette, the largest allowed index and the shift each new byte starts at. ConvertRows works out
 * the shift of the first pixel from srcX and passes it to PackIndexedRows. The partly filled byte
 * sits in m_packedByte and is written out when full or at the end of each row.
 */
using System;

/// <summary>
/// Converts YCbCr pixels to palette indices packed into bytes.
/// </summary>
internal sealed partial class IndexedPackingConverter : YuvToRgbConverter
{
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        // Example: with PixelsPerByte 2 and srcX 0, (2 − 0 − 1) * SourceBitsPerPixel = 4 for 4-bit
        // indices, so the first index goes into bits 4–7.
        int ptrShift = (PixelsPerByte - srcX / DestBitsPerPixel % PixelsPerByte - 1) * SourceBitsPerPixel;

        PackIndexedRows(src, offset, srcX, width, height, dst, dstX, dstW, ptrShift);
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Check color table
        if (SourceBitsPerPixel <= 8)
        {
            // Depths of 8 bits or fewer need a destination palette, and a missing one throws.
            if (DestPalette == null)
            {
                throw new System.ArgumentNullException(ResourceStrings2.GetString(-923323886));
            }
        }

        m_palConverter = new CachedColorPalette(DestPalette);

        // For 4 bits, val is 16, the largest index is 15, and each new byte starts at shift 4.
        int val = (int)Math.Pow(2, SourceBitsPerPixel);

        m_maxValueForDepth = val - 1;

        m_destDepthDelta = 8 - SourceBitsPerPixel;
    }

    protected void PackIndexedRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW, int ptrShift)
    {
        int dstPtr;

        for (int y = 0; y < height; y++)
        {
            int currPtr = offset + DestStride * y;

            int dstY = y * dstW + dstX;

            dstPtr = dstY;

            // This shift places the index within the output byte
            int shift = ptrShift;

            int yOffset = pixelSource.GetClampOffset();
            byte[] converter = pixelSource.GetClampTable();

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                byte y2 = src[currPtr++];
                byte cb = src[currPtr++];
                byte cr = src[currPtr++];

                int r2 = converter[yOffset + y2 + crToRed[cr]];
                // The two green chroma terms are summed and shifted right by 16, while the red and
                // blue tables are added to luma directly.
                int g2 = converter[yOffset + y2 + IntMath2.ShiftRight(cbToGreen[cb] + crToGreen[cr], 16)];
                int b2 = converter[yOffset + y2 + cbToBlue[cb]];
                int argb = unchecked((int)0xFF000000) | r2 << 16 | g2 << 8 | b2;

                // Set output pixel
                int index = m_palConverter.GetNearestColorIndex(argb);
                // A nearest index too large for the bit depth is replaced by Threshold.
                if (index > m_maxValueForDepth)
                {
                    index = Threshold;
                }

                // The index is ORed into the byte being built, and the shift then drops to the
                // next lower slot; with 4 bits it goes 4, then 0, then −4.
                m_packedByte |= (byte)(index << shift);
                shift -= SourceBitsPerPixel;

                // A byte is written when its slots are full or the row ends, so each row starts on
                // a fresh byte. Later bytes in the row begin at m_destDepthDelta, not at ptrShift.
                if (shift < 0 || x + 1 == width)
                {
                    shift = m_destDepthDelta;
                    dst[dstPtr++] = m_packedByte;
                    m_packedByte = 0;
                }
            }
        }
    }
}
