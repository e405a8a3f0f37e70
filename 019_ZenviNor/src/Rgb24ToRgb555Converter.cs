/// <summary>
/// Packs three-byte red, green, blue pixels into 16-bit little-endian 5-5-5 pixels, with blue in
/// bits 0–4, green in 5–9 and red in 10–14.
/// </summary>
internal sealed class Rgb24ToRgb555Converter : PixelFormatConverter
{
    protected override void ConvertRowRgb555(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        for (int y = 0; y < height; y++)
        {
            int ind = srcIndex + DestStride * y;
            int newInd = y * dstStride + dstIndex;
            for (int x = 0; x < width; x++)
            {
                int temp = x * 3 + ind;
                byte r = inputArray[temp++];
                byte g = inputArray[temp++];
                byte b = inputArray[temp];
                // Dividing by 255/31 and adding 0.5 rounds each channel to 0–31. For example, 255
                // gives 31.5 and is cast to 31, and 128 gives 16.06 and is cast to 16.
                int value = (31 & (int)(b / 8.225806451612904 + 0.5))
                    | ((31 & (int)(g / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(r / 8.225806451612904 + 0.5)) << 10);
                // The low byte is written first, then the high byte.
                dst[newInd++] = (byte)value;
                dst[newInd++] = (byte)((value & 0xff00) >> 8);
            }
        }
    }
}
