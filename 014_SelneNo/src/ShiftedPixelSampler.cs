/// <summary>
/// Samples a byte mask placed at an offset rectangle.
/// </summary>
internal sealed class ShiftedPixelSampler : ByteDataSource
{
    private int left;

    private int top;

    private int width;

    private int height;

    private int defaultColor;

    public ShiftedPixelSampler(byte[] values, ObjectHeader header)
    {
        data = values;
        left = header.GetLeft();
        width = header.GetRight() - left;
        top = header.GetTop();
        height = header.GetBottom() - top;
        // The header's flags value is moved into the top byte and returned for every point outside
        // the rectangle.
        defaultColor = header.GetFlags() << 24;
    }

    public override int GetDefaultColor(int x, int y, int channel)
    {
        int column = x - left;
        int row = y - top;
        if (column < 0 || row < 0 || column >= width || row >= height)
        {
            return defaultColor;
        }

        // Inside, the mask byte at the rectangle-relative row and column becomes the top byte; for
        // example, left 10 and x 12 give column 2.
        return data[row * width + column] << 24;
    }
}
