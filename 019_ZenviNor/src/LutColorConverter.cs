/// <summary>
/// Turns 4-byte pixels, read as b, g, r and a skipped byte, into three bytes. Each output byte is
/// the sum of three lookups in buff, one per channel, each indexed by the channel value plus a
/// multiple of 256, shifted right by 16. For example, a sum of 0x800000 gives 128.
/// </summary>
internal sealed class LutColorConverter : ColorTableBuilder
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int src, dest, b, g, r;
        for (int y = 0; y < rectHeight; y++)
        {
            src = sourceIdx + this.DestStride * y;

            int destinationRowIdx = y * fullStride + destinationRow;

            dest = destinationRowIdx;
            for (int x = 0; x < rectWidth; x++)
            {
                b = source[src++];
                g = source[src++];
                r = source[src++];
                src++;
                destination[dest++] = (byte)((this.buff[b] + this.buff[g + 256] + this.buff[r + 512]) >> 16);
                destination[dest++] = (byte)((this.buff[b + 768] + this.buff[g + 1024] + this.buff[r + 1280]) >> 16);
                destination[dest++] = (byte)((this.buff[b + 1280] + this.buff[g + 1536] + this.buff[r + 1792]) >> 16);
            }
        }
    }
}
