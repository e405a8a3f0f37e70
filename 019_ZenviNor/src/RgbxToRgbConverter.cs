/// <summary>
/// Narrows 4-byte pixels to 3 bytes by copying the first three bytes in order and skipping the
/// fourth. Source rows start TargetStride apart from sourceIdx and destination rows fullStride
/// apart from destinationRow, so padding bytes in the destination are not written.
/// </summary>
internal sealed class RgbxToRgbConverter : PixelRowWriter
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
                src++;
                destination[dest++] = r;
                destination[dest++] = g;
                destination[dest++] = b;
            }
        }
    }
}
