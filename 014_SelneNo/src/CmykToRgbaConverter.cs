/// <summary>
/// Reads TargetFormat.ChannelsCount bytes per pixel and writes four. Each of the first three
/// outputs is its input byte times the fourth byte divided by 255, since 255 * (1 - C) * (1 - K)
/// reduces to that; private_CropValue clamps the result to 0..255. The last output is the fifth
/// input byte when there are five channels, and 255 otherwise. For example, (255, 0, 128, 128)
/// gives (128, 0, 64, 255).
/// </summary>
internal sealed class CmykToRgbaConverter : PixelRowConverter3
{
    protected override void ConvertCmykToRgba(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        int ind, cp, ptr, j;
        double K;
        bool hasAlphaChannel = (TargetFormat.ChannelsCount == 5);
        for (ptr = 0; ptr < height; ptr++)
        {
            int start = offset + TargetStride * ptr;
            cp = ptr * rowStride + destIndex;
            for (j = 0; j < width; j++)
            {
                ind = j * TargetFormat.ChannelsCount + start;
                double C = 1 - (data[ind++] / 255.0);
                double M = 1 - (data[ind++] / 255.0);
                double Y = 1 - (data[ind++] / 255.0);
                K = 1 - (data[ind++] / 255.0);

                dest[cp++] = (byte)private_CropValue(255.0 * (1 - C) * (1 - K), 0, 255);
                dest[cp++] = (byte)private_CropValue(255.0 * (1 - M) * (1 - K), 0, 255);
                dest[cp++] = (byte)private_CropValue(255.0 * (1 - Y) * (1 - K), 0, 255);
                dest[cp++] = hasAlphaChannel ? data[ind] : (byte)255;
            }
        }
    }

    private static double private_CropValue(double between, double minVal, double maxVal)
    {
        if (between < minVal)
        {
            return minVal;
        }

        return between > maxVal ? maxVal : between;
    }
}
