/*
 * Turns YCbCr pixels into palette indices packed several to a byte, at BitsPerPixel bits each.
 * OnConfigured must run first, because it builds the palette adapter and sets maxIndex and
 * initialShift, which both conversion paths read. Each pixel becomes an opaque ARGB value through
 * the shared clamp and chroma tables, is matched to the nearest palette entry, and its index is
 * shifted into the current byte from the high bits down. The interleaved overload hands its rows
 * to PackIndexedRow, and the planar overload repeats the same packing inline over three planes.
 */
using System;
using ZenviNor;

internal sealed partial class IndexedPaletteConverter2 : YCbCrConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // This is the bit position of the first pixel within its byte, counted from the top slot.
        // For example, with PixelsPerByte 2, PixelStep 1, BitsPerPixel 4 and startColumn 3, (2 - 3
        // % 2 - 1) * 4 = 0, so that pixel lands in the low nibble.
        int startShift = (PixelsPerByte - startColumn / PixelStep % PixelsPerByte - 1) * BitsPerPixel;
        this.PackIndexedRow(source, sourceOffset, startColumn, width, height, destination, destinationOffset, destinationStride, startShift);
    }

    protected override void OnConfigured()
    {
        base.OnConfigured();
        // The null check on Palette applies only to depths of 8 bits or fewer.
        if (BitsPerPixel <= 8)
        {
            if (Palette == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
            }
        }

        this.paletteAdapter = new ColorPaletteAdapter(this.Palette);
        // With 4 bits per pixel this gives 16 colours, a maxIndex of 15 and an initialShift of 4,
        // which is the shift of the highest slot in a byte.
        int colorCount = (int)Math.Pow(2, BitsPerPixel);
        maxIndex = colorCount - 1;
        initialShift = 8 - BitsPerPixel;
    }

    protected void PackIndexedRow(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        for (int row = 0; row < height; row++)
        {
            // Interleaved rows are TargetStride bytes apart in the source, with three bytes per
            // pixel.
            int sourceIndex = TargetStride * row + sourceOffset;
            int destIndex = row * destinationStride + destinationOffset;
            int shift = startShift;
            int clampOffset = PaletteLookup.GetClampOffset();
            byte[] clampTable = PaletteLookup.GetClampTable();

            for (int column = 0; column < width; column++)
            {
                byte luma = source[sourceIndex++];
                byte cb = source[sourceIndex++];
                byte cr = source[sourceIndex++];

                int red = clampTable[clampOffset + luma + YCbCrConverterBase.crToRed[cr]];
                // The two green terms are summed before the 16-bit right shift, so their
                // fixed-point fractions combine before the result is truncated.
                int green = clampTable[clampOffset + luma + IntMath2.ShiftRight(YCbCrConverterBase.cbToGreen[cb] + YCbCrConverterBase.crToGreen[cr], 16)];
                int blue = clampTable[clampOffset + luma + YCbCrConverterBase.cbToBlue[cb]];

                int argb = unchecked((int)(0xff000000)) | red << 16 | green << 8 | blue;
                int colorIndex = this.paletteAdapter.GetNearestColorIndex(argb);
                // An index above maxIndex would not fit in BitsPerPixel bits and would spill into
                // the neighbouring slot, so FallbackColorIndex is used instead.
                if (colorIndex > maxIndex)
                    colorIndex = FallbackColorIndex;

                var bits = (byte)(colorIndex << shift);
                currentByte = (byte)(currentByte | bits);
                shift -= BitsPerPixel;
                // A byte is written once its lowest slot is filled or the row ends. The next byte
                // then restarts at initialShift, while each new row restarts at startShift.
                if (shift < 0 || column + 1 == width)
                {
                    shift = initialShift;
                    destination[destIndex++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }

    protected override void ConvertPixels(Rectangle bounds, byte[][] planes, int planeOffset, int startColumn, int endColumn, int rowCount, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        int startShift = (PixelsPerByte - startColumn / PixelStep % PixelsPerByte - 1) * BitsPerPixel;
        int shift;
        // The region starts at planeOffset, moved on by Left columns and by Top rows of
        // planeStride bytes each.
        int sourceIndex = planeOffset + bounds.Left + bounds.Top * planeStride;
        int clampOffset = PaletteLookup.GetClampOffset();
        byte[] clampTable = PaletteLookup.GetClampTable();
        byte[] lumaPlane = planes[0];
        byte[] cbPlane = planes[1];
        byte[] crPlane = planes[2];
        int maxColorIndex = maxIndex;
        int fallbackIndex = FallbackColorIndex;
        int bitsPerPixel = BitsPerPixel;
        var packed = this.currentByte;
        int resetShift = this.initialShift;

        for (int row = 0; row < bounds.Height; row++)
        {
            shift = startShift;
            int destIndex = row * destinationStride + destinationOffset;
            for (int column = bounds.Left; column < bounds.Right; column++)
            {
                byte luma = lumaPlane[sourceIndex];
                byte cr = crPlane[sourceIndex];
                byte cb = cbPlane[sourceIndex];

                int tableIndex = clampOffset + luma;
                int red = clampTable[tableIndex + YCbCrConverterBase.crToRed[cr]];
                int green = clampTable[tableIndex + ((YCbCrConverterBase.cbToGreen[cb] + YCbCrConverterBase.crToGreen[cr]) >> 16)];
                int blue = clampTable[tableIndex + YCbCrConverterBase.cbToBlue[cb]];
                int argb = unchecked((int)(0xff000000)) | red << 16 | green << 8 | blue;
                int colorIndex = paletteAdapter.GetNearestColorIndex(argb);
                if (colorIndex > maxColorIndex)
                    colorIndex = fallbackIndex;

                var bits = (byte)(colorIndex << shift);
                packed = (byte)(packed | bits);
                shift -= bitsPerPixel;

                // The last column of the bounds flushes even a partly filled byte, so every row
                // ends on a byte boundary.
                if (shift < 0 || column + 1 == bounds.Right)
                {
                    shift = resetShift;
                    destination[destIndex++] = packed;
                    packed = 0;
                }

                ++sourceIndex;
            }
            // This skips the plane bytes outside the bounds to reach the next row. With a
            // planeStride of 640 and a width of 100, the index advances by 540.
            sourceIndex += planeStride - bounds.Width;
        }
    }
}
