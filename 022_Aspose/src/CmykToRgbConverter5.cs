/// <summary>
/// Converts rows of four-byte pixels into three-byte output. Each source byte becomes 1 − byte/255,
/// and each output channel is 255·(1 − ink)·(1 − black), clamped to 0–255 and truncated. That
/// reduces to channelByte·blackByte/255. Source rows start at sourceOffset + rowStride·row and
/// output rows at row·destinationStride + destinationOffset. Example: bytes 255, 255, 255, 128 give
/// 128 on every channel.
/// </summary>
internal sealed class CmykToRgbConverter5 : PixelConverterBase
{
    public CmykToRgbConverter5()
    {
    }
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStart, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + rowStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                double cyan = 1.0 - (double)source[sourceIndex++] / 255.0;
                double magenta = 1.0 - (double)source[sourceIndex++] / 255.0;
                double yellow = 1.0 - (double)source[sourceIndex++] / 255.0;
                double black = 1.0 - (double)source[sourceIndex++] / 255.0;
                destination[targetIndex++] = (byte)CmykToRgbConverter5.Clamp(255.0 * (1.0 - cyan) * (1.0 - black), 0.0, 255.0);
                destination[targetIndex++] = (byte)CmykToRgbConverter5.Clamp(255.0 * (1.0 - magenta) * (1.0 - black), 0.0, 255.0);
                destination[targetIndex++] = (byte)CmykToRgbConverter5.Clamp(255.0 * (1.0 - yellow) * (1.0 - black), 0.0, 255.0);
            }
        }
    }
    private static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }
}
