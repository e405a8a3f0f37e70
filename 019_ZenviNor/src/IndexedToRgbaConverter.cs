/*
 * Turns packed three-byte Y, Cb, Cr samples into four-byte pixels with alpha 255, using the base
 * class lookup tables and a range-limit table for each channel.
 */
#pragma warning disable


/// <summary>
/// Converts YCbCr color to RGBA.
/// </summary>
internal sealed class IndexedToRgbaConverter : LookupRowConverterBase
{
    public IndexedToRgbaConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int offset = ColorTableProvider.GetRangeLimitOffset();
        byte[] rangeLimit = ColorTableProvider.GetRangeLimitTable();
        // Offsets, width, height and strides are not used. The whole source array is read from
        // index 0, output starts at destination index 0, and the source length must be a multiple
        // of three.
        int destinationIndex = 0;
        int j = 0;

        while (j < source.Length)
        {
            short y = source[j];
            short cb = source[j + 1];
            short cr = source[j + 2];
            destination[destinationIndex++] = rangeLimit[offset + y + CrToRed[cr]];
            // The two green contributions are added before a single right shift by 16, so they are
            // combined at full precision.
            destination[destinationIndex++] = rangeLimit[offset + y + BitMath.RightShift(CbToGreen[cb] + CrToGreen[cr], 16)];
            destination[destinationIndex++] = rangeLimit[offset + y + CbToBlue[cb]];
            destination[destinationIndex++] = 255;
            j += 3;
        }
    }
}
