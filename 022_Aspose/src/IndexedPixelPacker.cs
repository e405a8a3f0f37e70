using System;
using Aspose.PSD;

/// <summary>
/// Converts YCbCr pixels into packed palette indices.
/// </summary>
internal sealed class IndexedPixelPacker : YCbCrToRgbBase
{
    /// <summary>
    /// The byte being packed.
    /// </summary>
    private byte currentByte;

    /// <summary>
    /// The palette used to find the nearest colors.
    /// </summary>
    private CachedColorPalette colorSearcher;

    /// <summary>
    /// The maximal palette index.
    /// </summary>
    private int maxIndex;

    /// <summary>
    /// The shift of the first pixel in a byte.
    /// </summary>
    private int firstShift;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedPixelPacker" /> class.
    /// </summary>
    public IndexedPixelPacker()
    {
    }

    /// <summary>
    /// Converts the image rows.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="originalOffset">The original offset.</param>
    /// <param name="startPosition">The start position used to compute the first shift.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="destImage">The destination image.</param>
    /// <param name="destOffset">The destination offset.</param>
    /// <param name="destScanLine">The destination scan line.</param>
    protected override void ConvertRow(byte[] image, int originalOffset, int startPosition, int width, int height,
        byte[] destImage, int destOffset, int destScanLine)
    {
        // Bit shift of the first pixel inside its byte, counted from the top bits. With 4 bits, 2
        // pixels per byte and 3 source bytes per pixel, startPosition 0 gives shift 4 (high
        // nibble) and startPosition 3 gives shift 0.
        int shift = (PixelsPerByte - startPosition / SourceBytesPerPixel % PixelsPerByte - 1) * BitsPerPixel;
        PackIndexedRow(image, originalOffset, startPosition, width, height, destImage, destOffset, destScanLine, shift);
    }

    /// <summary>
    /// Precalculates this instance.
    /// </summary>
    protected override void InitializeFormat()
    {
        base.InitializeFormat();
        // Formats of 8 bits or fewer need a palette to search.
        if (BitsPerPixel <= 8 && Palette == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109578871));
        colorSearcher = new CachedColorPalette(Palette);
        // For 4 bits per pixel: 16 entries, maxIndex 15, firstShift 4.
        int entriesCount = (int)Math.Pow(2, BitsPerPixel);
        maxIndex = entriesCount - 1;
        firstShift = 8 - BitsPerPixel;
    }

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="originalOffset">The original offset.</param>
    /// <param name="startPosition">The start position.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="destImage">The destination image.</param>
    /// <param name="destOffset">The destination offset.</param>
    /// <param name="destScanLine">The destination scan line.</param>
    /// <param name="shift">The shift.</param>
    protected void PackIndexedRow(byte[] image, int originalOffset, int startPosition, int width, int height,
        byte[] destImage, int destOffset, int destScanLine, int shift)
    {
        for (int y = 0; y < height; y++)
        {
            // Each source row holds interleaved Y, Cb, Cr bytes, 3 per pixel.
            int localOffset = originalOffset + SourceStride * y;
            int num = y * destScanLine + destOffset;
            int fillShift = shift;
            // The clamp offset lets luma plus a negative or over-range delta still index the table
            // and come out as 0..255.
            int clampOffset = ConverterTables.GetClampOffset();
            byte[] clampTable = ConverterTables.GetClampTable();

            for (int x = 0; x < width; x++)
            {
                byte luma = image[localOffset++];
                byte cb = image[localOffset++];
                byte cr = image[localOffset++];

                int red = clampTable[clampOffset + luma + CrToRed[cr]];
                // The green contributions are fixed point and are shifted down by 16 bits.
                int green = clampTable[clampOffset + luma + BitMath2.ShiftRight(CbToGreen[cb] + CrToGreen[cr], 16)];
                int blue = clampTable[clampOffset + luma + CbToBlue[cb]];
                // -16777216 sets alpha to 255, so the colour searched is always opaque.
                int argb32ColorValue = -16777216 | red << 16 | green << 8 | blue;

                int local = colorSearcher.GetNearestColorIndex(argb32ColorValue);
                // An index wider than BitsPerPixel would spill into the neighbouring pixels' bits.
                // It is replaced by DefaultIndex instead.
                if (local > maxIndex)
                {
                    local = DefaultIndex;
                }

                byte fillColorIndex = (byte)(local << fillShift);
                currentByte |= fillColorIndex;
                fillShift -= BitsPerPixel;
                // The last pixel of a row always writes the partial byte. This leaves currentByte
                // zero and starts each destination row on a byte boundary.
                if (fillShift < 0 || x + 1 == width)
                {
                    fillShift = firstShift;
                    destImage[num++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }

    /// <summary>
    /// Processes the image region.
    /// </summary>
    /// <param name="r">The rectangle of target image.</param>
    /// <param name="image">The target channels</param>
    /// <param name="originalOffset">Index of data start position in target channels.</param>
    /// <param name="startPosition">The start position used to compute the first shift.</param>
    /// <param name="width">The target image width.</param>
    /// <param name="height">The target image height.</param>
    /// <param name="destImage">The destimage.</param>
    /// <param name="destOffset">The destimage offset.</param>
    /// <param name="destScanLine">The destimage scanline.</param>
    /// <param name="scanline">The target image scanline.</param>
    protected override void ExpandGrayscaleRegion(Rectangle r, byte[][] image, int originalOffset, int startPosition,
        int width, int height, byte[] destImage, int destOffset, int destScanLine, int scanline)
    {
        // Channels here are planar: image[0..2] hold Y, Cb and Cr. The region is walked inside a
        // row of scanline bytes.
        int firstPixelShift = (PixelsPerByte - startPosition / SourceBytesPerPixel % PixelsPerByte - 1) * BitsPerPixel;
        // Bytes to skip from the end of one region row to the start of the next. With scanline 100
        // and width 40, that is 60.
        int totalPixels = scanline - r.Width;
        // calculate offset
        int offset = originalOffset + r.Left + r.Top * scanline;
        int clampOffset = ConverterTables.GetClampOffset();
        byte[] clampTable = ConverterTables.GetClampTable();

        // Image pixels
        byte[] firstChannelBytes = image[0];
        byte[] secondChannelBytes = image[1];
        byte[] thirdChannelBytes = image[2];

        int num = 0;
        int local = maxIndex;
        int defaultIndex = DefaultIndex;
        int bitsPerPixel = BitsPerPixel;
        byte packed = currentByte;
        int resetShift = firstShift;
        for (int pixelInd = 0; pixelInd < r.Height; pixelInd++)
        {
            int orgbBitsRemainCount = firstPixelShift;
            num = destOffset + pixelInd * destScanLine;
            for (int pixelOffsetByX = r.Left; pixelOffsetByX < r.Right; pixelOffsetByX++)
            {
                byte luma = firstChannelBytes[offset];
                byte cb = secondChannelBytes[offset];
                byte cr = thirdChannelBytes[offset];

                int bIndex = clampOffset + luma;
                byte red = clampTable[bIndex + CrToRed[cr]];
                // + binds tighter than >>, so the sum is shifted, as in PackIndexedRow.
                byte green = clampTable[bIndex + (CbToGreen[cb] + CrToGreen[cr] >> 16)];
                byte blue = clampTable[bIndex + CbToBlue[cb]];
                int argb32ColorValue = -16777216 | red << 16 | green << 8 | blue;
                int index = colorSearcher.GetNearestColorIndex(argb32ColorValue);
                if (index > local)
                {
                    index = defaultIndex;
                }

                byte convertedColor = (byte)(index << orgbBitsRemainCount);
                packed |= convertedColor;
                orgbBitsRemainCount -= bitsPerPixel;
                // A partial byte is written when the shift runs out or at the region's last column,
                // so each row ends on a byte boundary.
                if (orgbBitsRemainCount < 0 || pixelOffsetByX + 1 == r.Right)
                {
                    orgbBitsRemainCount = resetShift;
                    destImage[num++] = packed;
                    packed = 0;
                }

                offset++;
            }

            offset += totalPixels;
        }
    }
}
