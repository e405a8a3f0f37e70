/*
 * Turns the first four bytes of each source pixel into three destination bytes. Each of the first
 * three bytes is scaled by the fourth and then mixed through sums of apbm lookups shifted right by
 * 16. Source rows start amwt bytes apart and pixels amwv.ChannelsCount bytes apart.
 */
using System;

internal sealed class CmykToRgbConverter2 : RgbConverterBase
{
    protected override void ConvertRowsCmykToRgb(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int index = x * amwv.ChannelsCount + rowStart;
                double cyan = 1d - source[index++] / 255d;
                double magenta = 1d - source[index++] / 255d;
                double yellow = 1d - source[index++] / 255d;
                double black = 1d - source[index] / 255d;
                // The inversions above cancel, so red equals the first byte times the fourth over
                // 255: 200 with 255 gives 200, and 200 with 128 gives about 100.4, truncated to
                // 100.
                byte red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                byte green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                byte blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                destination[destinationIndex++] = (byte)((apbm[red] + apbm[green + 256] + apbm[blue + 512]) >> 16);
                destination[destinationIndex++] = (byte)((apbm[red + 768] + apbm[green + 1024] + apbm[blue + 1280]) >> 16);
                destination[destinationIndex++] = (byte)((apbm[red + 1280] + apbm[green + 1536] + apbm[blue + 1792]) >> 16);
            }
        }
    }
}
