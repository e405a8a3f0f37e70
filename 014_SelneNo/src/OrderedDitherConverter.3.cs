/*
 * Turns YCbCr pixels into RGB through lookup tables and RangeLimit.Table, then matches each color
 * to its nearest palette index. No error spreads between pixels. Indices are packed into bytes
 * from the high bits down, BitsPerPixel bits each. Initialize must run first because it builds
 * colorMatcher, maxIndex and resetShift. ConvertBytes reads interleaved samples through
 * ProcessRow, while ConvertBytesRegion reads separate Y, Cb and Cr planes. The partly filled byte
 * is kept in currentByte.
 */
using System;

internal sealed partial class OrderedDitherConverter : DitherConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Gives the bit position of the first pixel inside its output byte. For example,
        // sourceLeft 15, SourcePixelStep 3, PixelsPerByte 4 and 2 bits per pixel give pixel 5,
        // which is slot 1 of its byte, so the shift is (4 - 1 - 1) × 2 = 4.
        int firstShift = (PixelsPerByte - sourceLeft / SourcePixelStep % PixelsPerByte - 1) * BitsPerPixel;
        ProcessRow(source, sourceOffset, sourceLeft, width, height, destination, destinationOffset, destinationStride, firstShift);
    }

    protected override void Initialize()
    {
        base.Initialize();
        if (BitsPerPixel <= 8 && Palette == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1233007134));
        }

        colorMatcher = new NearestColorMatcher(Palette);
        // Example: with 4 bits there are 16 colors, so maxIndex is 15 and resetShift is 4; each
        // new byte starts in the high nibble.
        int colorCount = (int)Math.Pow(2d, BitsPerPixel);
        maxIndex = colorCount - 1;
        resetShift = 8 - BitsPerPixel;
    }

    /// <summary>
    /// Despite taking a single firstShift, this loops over all rows, and each row restarts at
    /// firstShift.
    /// </summary>
    protected void ProcessRow(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int shift = firstShift;
            int limitOffset = RangeLimit.SampleRangeLimitOffset;
            byte[] limitTable = RangeLimit.Table;
            for (int pixel = 0; pixel < width; pixel++)
            {
                byte luma = source[sourceIndex++];
                byte cb = source[sourceIndex++];
                byte cr = source[sourceIndex++];
                int red = limitTable[limitOffset + luma + DitherConverter.CrToRed[cr]];
                // The two green terms are fixed-point values. Their sum is shifted right by 16 to
                // give the integer offset that is added to luma.
                int green = limitTable[limitOffset + luma + BitHelper.ShiftRight(DitherConverter.CbToGreen[cb] + DitherConverter.CrToGreen[cr], 16)];
                int blue = limitTable[limitOffset + luma + DitherConverter.CbToBlue[cb]];
                // Sets the top byte to 0xFF and packs red, green and blue below it in the form the
                // matcher receives.
                int color = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = colorMatcher.GetNearestColorIndex(color);
                // Indices too large for BitsPerPixel are replaced with DefaultIndex so they cannot
                // spill into a neighbor's bits.
                if (colorIndex > maxIndex)
                {
                    colorIndex = DefaultIndex;
                }

                currentByte |= (byte)(colorIndex << shift);
                shift -= BitsPerPixel;
                // The byte is flushed when it is full or at the row's last pixel. With 4 bits the
                // shift goes 4, 0, then -4, which triggers the flush.
                if (shift < 0 || pixel + 1 == width)
                {
                    shift = resetShift;
                    destination[targetIndex++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }

    protected override void ConvertBytesRegion(SelneNo.Rectangle rectangle, byte[][] planes, int planeOffset, int left, int rowEnd, int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        int firstShift = (PixelsPerByte - left / SourcePixelStep % PixelsPerByte - 1) * BitsPerPixel;
        // Skips from the end of one row's span to the rectangle's left edge on the next row; for
        // example, stride 640 and width 100 give 540.
        int rowGap = planeStride - rectangle.Width;
        int sourceIndex = planeOffset + rectangle.Left + rectangle.Top * planeStride;
        int limitOffset = RangeLimit.SampleRangeLimitOffset;
        byte[] limitTable = RangeLimit.Table;
        byte[] lumaPlane = planes[0];
        byte[] cbPlane = planes[1];
        byte[] crPlane = planes[2];
        int targetIndex = 0;
        int maximum = maxIndex;
        int fallback = DefaultIndex;
        int bits = BitsPerPixel;
        // Fields are copied into locals for the loop, and the first byte starts from whatever
        // currentByte holds.
        byte packed = currentByte;
        int shiftAfterWrite = resetShift;
        // Rows here come from rectangle.Height, and each output row begins at destinationOffset +
        // row × destinationStride.
        for (int row = 0; row < rectangle.Height; row++)
        {
            int shift = firstShift;
            targetIndex = destinationOffset + row * destinationStride;
            for (int x = rectangle.Left; x < rectangle.Right; x++)
            {
                byte luma = lumaPlane[sourceIndex];
                byte cb = cbPlane[sourceIndex];
                byte cr = crPlane[sourceIndex];
                int baseIndex = limitOffset + luma;
                byte red = limitTable[baseIndex + DitherConverter.CrToRed[cr]];
                byte green = limitTable[baseIndex + ((DitherConverter.CbToGreen[cb] + DitherConverter.CrToGreen[cr]) >> 16)];
                byte blue = limitTable[baseIndex + DitherConverter.CbToBlue[cb]];
                int color = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = colorMatcher.GetNearestColorIndex(color);
                if (colorIndex > maximum)
                {
                    colorIndex = fallback;
                }

                packed |= (byte)(colorIndex << shift);
                shift -= bits;
                // The row ends at the rectangle's last column, so each row ends on a byte boundary.
                if (shift < 0 || x + 1 == rectangle.Right)
                {
                    shift = shiftAfterWrite;
                    destination[targetIndex++] = packed;
                    packed = 0;
                }

                sourceIndex++;
            }

            sourceIndex += rowGap;
        }
    }
}
