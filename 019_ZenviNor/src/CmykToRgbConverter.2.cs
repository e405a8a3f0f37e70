/// <summary>
/// Converts four-byte pixels to three-byte pixels. The inversions inside the formula cancel, so
/// each of the first three output bytes equals its source byte times the fourth byte, divided by
/// 255.
/// </summary>
internal sealed class CmykToRgbConverter : PixelConverterBase
{
    public CmykToRgbConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        _ = ColorModelInfo.ChannelsCount;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;
                // For example, a channel byte of 128 with a fourth byte of 255 gives 128.0, and
                // with a fourth byte of 0 gives 0. The clamp keeps the value in byte range before
                // truncation.
                destination[destinationIndex++] = (byte)global::System.Math.Max(0d, global::System.Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                destination[destinationIndex++] = (byte)global::System.Math.Max(0d, global::System.Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                destination[destinationIndex++] = (byte)global::System.Math.Max(0d, global::System.Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
            }
        }
    }
}
