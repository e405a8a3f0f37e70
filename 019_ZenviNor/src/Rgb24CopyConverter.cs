/// <summary>
/// Copies rows of four-byte pixels into three-byte pixels in the same byte order, dropping every
/// fourth byte.
/// </summary>
internal sealed class Rgb24CopyConverter : PixelFormatConverter
{
    protected override void ConvertRowRgbCopy(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        int y;
        for (y = 0; y < height; y++)
        {
            // Source rows advance by DestStride and destination rows by dstStride.
            int ind = srcIndex + DestStride * y;
            int offsetTemp = y * dstStride + dstIndex;
            int temp = ind;
            for (int x = 0; x < width; x++)
            {
                // The first source byte is written first again, so the order of the three kept
                // bytes does not change.
                byte b = inputArray[temp++];
                byte g = inputArray[temp++];
                byte r = inputArray[temp++];
                temp++;
                dst[offsetTemp++] = b; //Blue
                dst[offsetTemp++] = g; //Green
                dst[offsetTemp++] = r; //Red
            }
        }
    }
}
