/// <summary>
/// Copies three-byte pixels into four-byte ones, keeping the byte order and adding 255 as the
/// fourth byte. Source rows step by TargetStride and destination rows by rowStride.
/// </summary>
internal sealed class RgbToArgbConverter : PixelRowConverter3
{
    protected override void ConvertRgbToRgba(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        int destPos;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            int destOffset = i * rowStride + destIndex;

            destPos = destOffset;
            int cntr = start;
            for (int j = 0; j < width; j++)
            {
                byte R = data[cntr++];
                byte G = data[cntr++];
                byte B = data[cntr++];
                
                dest[destPos++] = R;
                dest[destPos++] = G;
                dest[destPos++] = B;
                dest[destPos++] = 255;
            }
        }
    }
}
