/// <summary>
/// Turns 4-byte pixels, read as blue, green, red and a skipped byte, into one grey byte. Red is
/// weighted 0.2126, green 0.7152 and blue 0.0722, and the sum is truncated, so pure red 255 gives
/// 54.
/// </summary>
internal sealed class RgbToGrayConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int src, dest, r, g, b;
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
                destination[dest++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
            }
        }
    }
}
