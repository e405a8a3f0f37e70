/// <summary>
/// Converts rows of four-byte pixels stored blue, green, red and one spare byte into three-byte
/// red, green, blue pixels, dropping the spare byte.
/// </summary>
internal sealed class BgrToRgbConverter : PixelFormatConverter
{
    protected override void ConvertRowBgrToRgb(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        int y;
        for (y = 0; y < height; y++)
        {
            // Source rows are DestStride bytes apart and destination rows dstStride bytes apart,
            // so each row starts from its own offset rather than from where the previous row
            // ended.
            int ind = srcIndex + DestStride * y;
            int offsetTemp = y * dstStride + dstIndex;
            int temp = ind;
            for (int x = 0; x < width; x++)
            {
                byte b = inputArray[temp++];
                byte g = inputArray[temp++];
                byte r = inputArray[temp++];
                // Skips the fourth source byte, so each pixel reads four bytes and writes three.
                temp++;
                dst[offsetTemp++] = r; //Red
                dst[offsetTemp++] = g; //Green
                dst[offsetTemp++] = b; //Blue
            }
        }
    }
}
