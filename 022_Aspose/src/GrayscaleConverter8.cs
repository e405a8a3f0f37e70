/// <summary>
/// Converts 4-byte source pixels to one gray byte each, weighting the third, second and first bytes
/// by 0.2126, 0.7152 and 0.0722 and skipping the fourth. A third byte of 255 with zeros elsewhere
/// gives 54.21, truncated to 54.
/// </summary>
internal sealed class GrayscaleConverter8 : PixelConverterBase
{
    protected override void ConvertRow(byte[] bits, int bitsStart, int bitsLength, int width, int height, byte[] grayBits, int offset, int grayStride)
    {
        for (int i = 0; i < height; i++)
        {
            int sourceOffset = bitsStart + rowStride * i;
            int targetOffset = i * grayStride + offset;
            for (int j = 0; j < width; j++)
            {
                byte blue = bits[sourceOffset++];
                byte green = bits[sourceOffset++];
                byte red = bits[sourceOffset++];
                sourceOffset++;
                grayBits[targetOffset++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
