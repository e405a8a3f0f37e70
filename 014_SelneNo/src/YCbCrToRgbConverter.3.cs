/// <summary>
/// Converts 3-byte YCbCr pixels to 4-byte RGBA using lookup tables from the base class.
/// </summary>
internal sealed class YCbCrToRgbConverter : CmykConverterBase
{
    /// <summary>
    /// Performs conversion of decoded colors.
    /// </summary>
    /// <param name="data">Source data, from source stream.</param>
    /// <param name="offset">Offset, i.e. index of the first byte in <paramref name="data"/>, 
    /// which will be used for the pixel conversion.</param>
    /// <param name="bitOffset">Bit offset of the first pixel.</param>
    /// <param name="width">Count of the pixels at one line.</param>
    /// <param name="scanLinesCount">Count of the scan lines.</param>
    /// <param name="unpackedData">Array of bytes for output pixels.</param>
    /// <param name="unpackedOffset">Index of the first output byte.</param>
    /// <param name="rowStride">Count of the bytes at one output pixel line. 4 bytes/pixel.</param>
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        // The offset shifts negative sums into the clamp table, so each index lands on a value
        // clamped to 0..255.
        int rangeLimitOffset = sampleRangeLimit.SampleRangeLimitOffset;
        byte[] rangeLimitTable = sampleRangeLimit.Table;
        for (int row = 0; row < scanLinesCount; row++)
        {
            int position = offset + sourceStride * row;
            int destinationPosition = unpackedOffset + rowStride * row;
            for (int x = 0; x < width; x++)
            {
                byte luma = data[position++];
                byte cb = data[position++];
                byte cr = data[position++];
                unpackedData[destinationPosition++] = rangeLimitTable[rangeLimitOffset + luma + CrToRed[cr]];
                // Green's two terms are summed in fixed point, then shifted right by 16 to get
                // whole levels.
                unpackedData[destinationPosition++] = rangeLimitTable[rangeLimitOffset + luma + BitHelper.ShiftRight(CbToGreen[cb] + CrToGreen[cr], 16)];
                unpackedData[destinationPosition++] = rangeLimitTable[rangeLimitOffset + luma + CbToBlue[cb]];
                unpackedData[destinationPosition++] = byte.MaxValue;
            }
        }
    }
}
