/// <summary>
/// Converts YCbCr pixels to 4-channel pixels with an opaque alpha.
/// </summary>
internal sealed class OrderedDitherConverter : YuvToRgbConverter
{
    /// <summary>
    /// Each pixel takes three source bytes, named out1, out2 and out3, and writes four: blue from
    /// out1 and cbToBlue[out2], green from both chroma tables, red from out1 and crToRed[out3],
    /// then 0xFF.
    /// </summary>
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        int dstPtr;

        // Get variables
        int yOffset = pixelSource.GetClampOffset();
        // The clamp table and its offset are fetched once and used for every row.
        byte[] converter = pixelSource.GetClampTable();
       for (int y = 0; y < height; y++)
        {
            int currPtr = offset + DestStride * y;

            int dstY = y * dstW + dstX;

            dstPtr = dstY;

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                byte out1 = src[currPtr++];
                byte out2 = src[currPtr++];
                byte out3 = src[currPtr++];
                
                // Set output pixel
                dst[dstPtr++] = converter[yOffset + out1 + cbToBlue[out2]];
                // Green sums the Cb and Cr terms and shifts them right by 16 before adding luma
                // and the table offset.
                dst[dstPtr++] = converter[yOffset + out1 + IntMath2.ShiftRight(cbToGreen[out2] + crToGreen[out3], 16)];
                dst[dstPtr++] = converter[yOffset + out1 + crToRed[out3]];
                // Alpha is always opaque.
                dst[dstPtr++] = 0xFF;
            }
        }
    }
}
