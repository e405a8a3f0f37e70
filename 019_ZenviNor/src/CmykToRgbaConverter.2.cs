/// <summary>
/// Converts pixels of four or five bytes to four-byte pixels. Each of the first three bytes is
/// multiplied by the fourth and divided by 255; the fifth byte becomes the last output byte when
/// the channel count is 5, and 255 is used otherwise.
/// </summary>
internal sealed class CmykToRgbaConverter : FloatConverterBase
{
    public CmykToRgbaConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        bool hasAlpha = ChannelCount.GetChannelCount() == 5;
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                // The pixel start is recomputed from the channel count so that five-byte pixels
                // are stepped over correctly; after the four reads, sourceIndex points at the
                // fifth byte.
                int sourceIndex = x * ChannelCount.GetChannelCount() + rowStart;
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;
                destination[destinationIndex++] = (byte)Clamp(255d * (1d - cyan) * (1d - black), 0d, 255d);
                destination[destinationIndex++] = (byte)Clamp(255d * (1d - magenta) * (1d - black), 0d, 255d);
                destination[destinationIndex++] = (byte)Clamp(255d * (1d - yellow) * (1d - black), 0d, 255d);
                destination[destinationIndex++] = (byte)(hasAlpha ? source[sourceIndex] : 255);
            }
        }
    }

    private static double Clamp(double value, double minimum, double maximum)
    {
        // A NaN fails the first comparison and yields minimum.
        return (value >= minimum) ? ((value > maximum) ? maximum : value) : minimum;
    }
}
