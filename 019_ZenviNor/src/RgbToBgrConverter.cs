/// <summary>
/// Copies a rectangle of 3-byte pixels while swapping the first and third byte of each, so R, G, B
/// becomes B, G, R. Source rows start DestStride apart from sourceIdx, and destination rows start
/// fullStride apart from destinationRow.
/// </summary>
internal sealed class RgbToBgrConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int dest;
        for (int y = 0; y < rectHeight; y++)
        {
            int src = sourceIdx + this.DestStride * y;

            int destinationRowIdx = y * fullStride + destinationRow;
            dest = destinationRowIdx;
            for (int x = 0; x < rectWidth; x++)
            {
                byte r = source[src++];
                byte g = source[src++];
                byte b = source[src++];
                destination[dest++] = b;
                destination[dest++] = g;
                destination[dest++] = r;
            }
        }
    }
}
