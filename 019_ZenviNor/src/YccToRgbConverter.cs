/// <summary>
/// Converts rows of four-byte pixels, read as red, green, blue and a spare byte, into three-byte Y,
/// Cb, Cr pixels. It does this by summing lookup-table entries from buff and shifting the sum down.
/// </summary>
internal sealed class YccToRgbConverter : ColorTableBuilder
{
    protected override void ConvertRowYcc(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        int i;
        for (i = 0; i < height; i++)
        {
            int ind = srcIndex + DestStride * i;
            int offsetTemp = i * dstStride + dstIndex;
            int temp = ind;
            for (int x = 0; x < width; x++)
            {
                byte r = inputArray[temp++];
                byte g = inputArray[temp++];
                byte b = inputArray[temp++];
                temp++;
                // buff is read in 256-entry sections indexed by channel value, up to index
                // 256*7+255. Each sum of three entries is a fixed-point value whose top bits above
                // bit 16 become the output byte.
                dst[offsetTemp++] = (byte)((buff[r] + buff[g + 256] + buff[b + 512]) >> 16);    //Y
                dst[offsetTemp++] = (byte)((buff[r + 256 * 3] + buff[g + 256 * 4] + buff[b + 256 * 5]) >> 16);  //Cb
                dst[offsetTemp++] = (byte)((buff[r + 256 * 5] + buff[g + 256 * 6] + buff[b + 256 * 7]) >> 16);  //Cr
            }
        }
    }
}
