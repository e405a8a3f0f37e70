/// <summary>
/// Converts 16-bit little-endian 5-5-5 pixels into one gray byte each: it first expands every
/// channel to 0–255, then weights them with fixed luma factors.
/// </summary>
internal sealed class Rgb555ToGrayscaleConverter : PixelFormatConverter
{
    protected override void ConvertRowGrayscale(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        for (int i = 0; i < height; i++)
        {
            int ind = srcIndex + DestStride * i;
            int newInd = i * dstStride + dstIndex;
            int temp;
            for (int j = 0; j < width; j++)
            {
                temp = ind + j * 2;
                int buf = inputArray[temp] | (inputArray[temp + 1] << 8);

                byte r = (byte)((((buf & 0x7c00) >> 10) * 8.225806451612904) + 0.5);
                byte g = (byte)((((buf & 0x3e0) >> 5) * 8.225806451612904) + 0.5);
                byte b = (byte)(((buf & 0x1f) * 8.225806451612904) + 0.5);

                // The weights are the Rec. 709 luma coefficients. They sum to 1, so the result
                // stays within 0–255, and the cast truncates rather than rounds.
                dst[newInd++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));  //GrayScale
            }
        }
    }
}
