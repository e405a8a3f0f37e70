/// <summary>
/// Copies a block of 4-byte pixels from src to dest and swaps the first and third byte of each
/// pixel, so B,G,R,A becomes R,G,B,A while green and alpha stay put. Each of height rows converts
/// width pixels, and destination rows are spaced by destStrideDelta.
/// </summary>
internal sealed class ChannelSwapConverter : PixelConverterBase
{
    public ChannelSwapConverter()
        : base()
    {
    }

    protected override void ConvertRow(
      byte[] src, int srcSourceOffset, int srcStrideDelta,
      int width, int height,
      byte[] dest, int destStartIndexOffset, int destStrideDelta)
    {
        int srcIndex, destIndex;
        for (int y = 0; y < height; y++)
        {
            // Source rows are spaced by the inherited rowStride: an offset of 8, a stride of 400
            // and y 2 start the row at 808.
            int srcY = srcSourceOffset + this.rowStride * y;
            int destY = y * destStrideDelta + destStartIndexOffset;
            srcIndex = srcY;
            destIndex = destY;
            for (int x = 0; x < width; x++)
            {
                byte blue = src[srcIndex++];
                byte green = src[srcIndex++];
                byte red = src[srcIndex++];
                byte alpha = src[srcIndex++];


                dest[destIndex++] = red;
                dest[destIndex++] = green;
                dest[destIndex++] = blue;
                dest[destIndex++] = alpha;

            }
        }
    }
}
