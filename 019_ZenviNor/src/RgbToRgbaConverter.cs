/// <summary>
/// Widens a rectangle of 3-byte pixels to 4 bytes by copying the three channels in order and adding
/// 255 as the fourth byte. Source rows start TargetStride apart from sourceIdx, and destination
/// rows start fullStride apart from destinationRow.
/// </summary>
internal sealed class RgbToRgbaConverter : PixelRowWriter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int dest;
        for (int y = 0; y < rectHeight; y++)
        {
            int src = sourceIdx + this.TargetStride * y;

            int destinationRowIdx = y * fullStride + destinationRow;
            dest = destinationRowIdx;
            for (int x = 0; x < rectWidth; x++)
            {
                byte r = source[src++];
                byte g = source[src++];
                byte b = source[src++];
                destination[dest++] = r;
                destination[dest++] = g;
                destination[dest++] = b;
                destination[dest++] = 255;
            }
        }
    }
}
