/*
 * Converts pixels made of a luma sample and two chroma-difference samples into RGB through lookup
 * tables and a clamp table. It then maps each color to its nearest palette index and packs the
 * indices into destination bytes, filling each byte from its highest slot down. Initialize must
 * run before either packing path, because it builds the color matcher, the index limit and the
 * start shift that both paths read. PackRows works out the starting shift from the source bit
 * offset and hands off to PackIndexedRows, which reads interleaved three-byte pixels. PackRegion
 * does the same conversion over a rectangle read from three separate planes.
 */
using System;

/// <summary>
/// Converts luma/chroma pixels to the nearest palette index and packs several indices per byte.
/// </summary>
internal sealed class ColorDitherPacker : DitherBase
{
    /// <summary>
    /// Holds a partly filled output byte: indices are ORed into it, and it is reset to zero after
    /// every write to the destination.
    /// </summary>
    private byte currentByte;

    private NearestColorMatcher colorMatcher;

    /// <summary>
    /// Largest index that fits in BitsPerPixel bits; 2 bits gives 3. Any larger result from the
    /// matcher falls back to DefaultColorIndex.
    /// </summary>
    private int maxColorIndex;

    /// <summary>
    /// Shift of a byte's leftmost slot, 8 minus BitsPerPixel, used whenever a new byte starts; 4
    /// bits per pixel gives 4.
    /// </summary>
    private int byteStartShift;

    public ColorDitherPacker()
    {
    }

    protected override void PackRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Picks the first pixel's slot from its position within a byte. With 24 source bits per
        // pixel, bitOffset 48, PixelsPerByte 4 and BitsPerPixel 2, the pixel falls in position 2,
        // so (4 - 2 - 1) * 2 gives shift 2.
        int firstShift = (PixelsPerByte - bitOffset / SourceBitsPerPixel % PixelsPerByte - 1) * BitsPerPixel;
        PackIndexedRows(source, sourceOffset, bitOffset, width, height, destination, destinationOffset, destinationStride, firstShift);
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Only outputs of 8 bits or fewer per pixel need a palette to match against.
        if (BitsPerPixel <= 8 && Palette == null)
        {
            throw new ArgumentNullException(ResourceStrings.Get(-646716823));
        }

        colorMatcher = new NearestColorMatcher(Palette);
        int colorCount = (int)Math.Pow(2d, (double)BitsPerPixel);
        maxColorIndex = colorCount - 1;
        byteStartShift = 8 - BitsPerPixel;
    }

    protected void PackIndexedRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int shift = firstShift;
            int clampOffset = ScratchTables.GetClampTableOffset();
            byte[] clampTable = ScratchTables.GetClampTable();
            int sourceIndex = rowStart;

            for (int column = 0; column < width; column++)
            {
                // Each source pixel is three consecutive bytes: luma, then blue difference, then
                // red difference.
                byte luma = source[sourceIndex++];
                byte blueDifference = source[sourceIndex++];
                byte redDifference = source[sourceIndex++];

                int red = clampTable[clampOffset + luma + DitherBase.CrToRed[(int)redDifference]];
                // Green adds both chroma contributions and shifts the sum right by 16 bits before
                // it is added to luma and looked up in the clamp table.
                int green = clampTable[clampOffset + luma + MathHelper.ShiftRight(DitherBase.CbToGreen[(int)blueDifference] + DitherBase.CrToGreen[(int)redDifference], 16)];
                int blue = clampTable[clampOffset + luma + DitherBase.CbToBlue[(int)blueDifference]];
                // Sets the top byte to 0xFF, so the matcher receives an opaque ARGB color.
                int argb = -16777216 | red << 16 | green << 8 | blue;

                int colorIndex = colorMatcher.GetNearestColorIndex(argb);
                if (colorIndex > maxColorIndex)
                {
                    colorIndex = DefaultColorIndex;
                }

                byte shifted = (byte)(colorIndex << shift);
                currentByte |= shifted;
                shift -= BitsPerPixel;

                // A byte is written once its last slot is filled or the row ends. Each row
                // therefore starts on a fresh destination byte, and a short final byte keeps its
                // unused low slots zero.
                if (shift < 0 || column + 1 == width)
                {
                    shift = byteStartShift;
                    destination[destinationIndex++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }

    protected override void PackRegion(ZenviNor.Rectangle region, byte[][] planes, int offset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationBitOffset, int stride)
    {
        int firstShift = (PixelsPerByte - bitOffset / SourceBitsPerPixel % PixelsPerByte - 1) * BitsPerPixel;
        // All three planes share one stride; rowSkip moves from the region's right edge to its
        // left edge on the next row.
        int rowSkip = stride - region.Width;
        int sourceIndex = offset + region.Left + region.Top * stride;
        int clampOffset = ScratchTables.GetClampTableOffset();
        byte[] clampTable = ScratchTables.GetClampTable();
        byte[] lumaPlane = planes[0];
        byte[] blueDifferencePlane = planes[1];
        byte[] redDifferencePlane = planes[2];
        int maxIndex = maxColorIndex;
        int defaultIndex = DefaultColorIndex;
        int bitsPerPixel = BitsPerPixel;
        // The working byte starts from the field; each row flushes its last byte.
        byte packed = currentByte;
        int startShift = byteStartShift;

        for (int row = 0; row < region.Height; row++)
        {
            int shift = firstShift;
            // Destination rows are stepped by destinationBitOffset, not by the source stride.
            int destinationIndex = row * destinationBitOffset + destinationOffset;
            for (int column = region.Left; column < region.Right; column++)
            {
                byte luma = lumaPlane[sourceIndex];
                byte blueDifference = blueDifferencePlane[sourceIndex];
                byte redDifference = redDifferencePlane[sourceIndex];
                int baseIndex = clampOffset + luma;

                byte red = clampTable[baseIndex + DitherBase.CrToRed[(int)redDifference]];
                byte green = clampTable[baseIndex + (DitherBase.CbToGreen[(int)blueDifference] + DitherBase.CrToGreen[(int)redDifference] >> 16)];
                byte blue = clampTable[baseIndex + DitherBase.CbToBlue[(int)blueDifference]];
                int argb = -16777216 | red << 16 | green << 8 | blue;

                int colorIndex = colorMatcher.GetNearestColorIndex(argb);
                if (colorIndex > maxIndex)
                {
                    colorIndex = defaultIndex;
                }

                byte shifted = (byte)(colorIndex << shift);
                packed |= shifted;
                shift -= bitsPerPixel;

                // Rows end at region.Right, so each row's final byte is flushed even when only
                // partly filled.
                if (shift < 0 || column + 1 == region.Right)
                {
                    shift = startShift;
                    destination[destinationIndex++] = packed;
                    packed = 0;
                }

                sourceIndex++;
            }

            sourceIndex += rowSkip;
        }
    }
}
