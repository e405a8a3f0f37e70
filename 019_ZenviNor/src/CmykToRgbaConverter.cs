/// <summary>
/// Converts CMYK pixels, with optional alpha, to four-byte pixels.
/// </summary>
internal sealed class CmykToRgbaConverter : PixelRowWriter
{
    /// <summary>
    /// Each source pixel takes GetChannelCount() bytes: four ink bytes, then an alpha byte when the
    /// count is five. Each pixel becomes four destination bytes. Source rows step by TargetStride
    /// and destination rows step by destinationStride.
    /// </summary>
    protected override void ConvertRows3(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        bool hasAlpha = ChannelInfo.GetChannelCount() == 5;
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * ChannelInfo.GetChannelCount() + rowStart;
                // Each ink byte becomes 1 - b/255 here, and the lines below take 1 minus that
                // again. So an output channel is 255 * (ink/255) * (black/255). Ink and black
                // bytes of 255 give 255, and a zero in either gives 0.
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;
                // The cast truncates, and the Clamp keeps the product inside 0..255 before the
                // cast.
                destination[targetIndex++] = (byte)Clamp(255d * (1d - cyan) * (1d - black), 0d, 255d);
                destination[targetIndex++] = (byte)Clamp(255d * (1d - magenta) * (1d - black), 0d, 255d);
                destination[targetIndex++] = (byte)Clamp(255d * (1d - yellow) * (1d - black), 0d, 255d);
                // After four increments, sourceIndex points at the fifth byte. That byte is read
                // as alpha only for five-channel data. Otherwise the pixel is written fully
                // opaque.
                destination[targetIndex++] = hasAlpha ? source[sourceIndex] : (byte)255;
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
