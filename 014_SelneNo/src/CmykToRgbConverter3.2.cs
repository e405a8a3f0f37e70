/// <summary>
/// Converts 4-byte CMYK pixels to 3-byte RGB. Source rows sit sourceStride bytes apart and output
/// rows rowStride bytes apart. Each byte is inverted and then inverted back, so red = 255 × (c/255)
/// × (k/255) of the stored bytes. For example, c = 255 and k = 128 give about 128.
/// </summary>
internal sealed class CmykToRgbConverter3 : PixelConverterBase
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        for (int row = 0; row < scanLinesCount; row++)
        {
            int position = offset + sourceStride * row;
            int destinationPosition = row * rowStride + unpackedOffset;
            for (int x = 0; x < width; x++)
            {
                double cyan = 1d - data[position++] / 255d;
                double magenta = 1d - data[position++] / 255d;
                double yellow = 1d - data[position++] / 255d;
                double black = 1d - data[position++] / 255d;
                unpackedData[destinationPosition++] = (byte)Clamp(255d * (1d - cyan) * (1d - black), 0d, 255d);
                unpackedData[destinationPosition++] = (byte)Clamp(255d * (1d - magenta) * (1d - black), 0d, 255d);
                unpackedData[destinationPosition++] = (byte)Clamp(255d * (1d - yellow) * (1d - black), 0d, 255d);
            }
        }
    }

    private static double Clamp(double value, double min, double max)
    {
        return value < min ? min : value > max ? max : value;
    }
}
