/// <summary>
/// Turns two-byte little-endian pixels into one gray byte each. It takes three five-bit fields from
/// bits 14 to 10, 9 to 5 and 4 to 0, ignoring the top bit. Each field is scaled by 255/31 with
/// rounding, so 31 becomes 255, then combined with weights 0.2126, 0.7152 and 0.0722.
/// </summary>
internal sealed class Rgb16ToGrayConverter : PixelConverter
{
    protected override void ConvertPixels(byte[] data, int dataOffset, int size, int width, int height, byte[] dataRes, int resOffset, int resStride)
    {
        int offset;

        for (int i = 0; i < height; i++)
        {
            int index = dataOffset + Stride * i;

            offset = i * resStride + resOffset;

            for (int j = 0; j < width; j++)
            {
                int value = data[index] | (data[index + 1] << 8);
                byte red = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 0x3E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x1F) + 0.5);
                dataRes[offset++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                index += 2;
            }
        }
    }
}
