/*
 * Converts YCbCr pixels to four bytes each, in blue, green, red, alpha order with alpha fixed at
 * 255, using the base class's clamp table and chroma tables. One overload reads interleaved
 * triples across the whole source array, and the other reads three separate planes within a
 * rectangle. Both write packed pixels from destination index 0 with no row padding.
 */
using ZenviNor;

internal sealed class YuvToRgbaConverter : YCbCrConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destIndex = 0;
        int clampOffset = PaletteLookup.GetClampOffset();

        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            byte luma = source[sourceIndex];
            byte cb = source[sourceIndex + 1];
            byte cr = source[sourceIndex + 2];

            // Each channel reads the table at clampOffset plus luma plus a chroma term. Green adds
            // two fixed-point terms and drops 16 fractional bits.
            var tableIndex = clampOffset + luma;
            var red = PaletteLookup.GetClampTable()[tableIndex + YCbCrConverterBase.crToRed[cr]];
            var green = PaletteLookup.GetClampTable()[tableIndex + ((YCbCrConverterBase.cbToGreen[cb] + YCbCrConverterBase.crToGreen[cr]) >> 16)];
            var blue = PaletteLookup.GetClampTable()[tableIndex + YCbCrConverterBase.cbToBlue[cb]];
            destination[destIndex++] = blue;
            destination[destIndex++] = green;
            destination[destIndex++] = red;
            destination[destIndex++] = 255;
        }
    }

    protected override void ConvertPixels(Rectangle bounds, byte[][] planes, int planeOffset, int startColumn, int endColumn, int rowCount, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        int destIndex = 0;
        // The planar start index is planeOffset plus Left columns plus Top rows of planeStride
        // bytes each.
        int sourceIndex = planeOffset + bounds.Left + bounds.Top * planeStride;
        int clampOffset = PaletteLookup.GetClampOffset();
        byte[] clampTable = PaletteLookup.GetClampTable();
        byte[] lumaPlane = planes[0];
        byte[] cbPlane = planes[1];
        byte[] crPlane = planes[2];
        // Rows are counted by rowCount while columns come from bounds, so rowCount alone sets how
        // many lines are read.
        for (int row = 0; row < rowCount; row++)
        {
            for (int column = bounds.Left; column < bounds.Right; column++)
            {
                byte luma = lumaPlane[sourceIndex];
                byte cb = cbPlane[sourceIndex];
                byte cr = crPlane[sourceIndex];
                var tableIndex = clampOffset + luma;
                byte red = clampTable[tableIndex + YCbCrConverterBase.crToRed[cr]];
                byte green = clampTable[tableIndex + ((YCbCrConverterBase.cbToGreen[cb] + YCbCrConverterBase.crToGreen[cr]) >> 16)];
                byte blue = clampTable[tableIndex + YCbCrConverterBase.cbToBlue[cb]];
                destination[destIndex++] = blue;
                destination[destIndex++] = green;
                destination[destIndex++] = red;
                destination[destIndex++] = 255;
                ++sourceIndex;
            }
            // This jumps over the plane bytes outside the bounds to the first column of the next
            // row.
            sourceIndex += planeStride - bounds.Width;
        }
    }
}
