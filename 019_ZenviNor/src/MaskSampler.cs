/// <summary>
/// Samples a mask at point (a, b) relative to the bounds' left and top edges and returns a value in
/// the top byte. Outside the rectangle or past the mask array it returns the bounds flag shifted
/// left 24; inside it scales alpha table entry c by the mask byte, e.g. 255 and 128 give 128
/// shifted left 24.
/// </summary>
internal class MaskSampler : ByteBufferReader3
{
    protected byte[] mask;
    protected int left;
    protected int top;
    protected int width;
    protected int height;
    protected int outsideValue;

    public MaskSampler(byte[] alphaTable, byte[] maskData, PlotItemBase bounds)
    {
        ctye = alphaTable;
        mask = maskData;
        left = bounds.GetLeft();
        width = bounds.GetRight() - left;
        top = bounds.GetTop();
        height = bounds.GetBottom() - top;
        outsideValue = bounds.GetFlag() << 24;
    }

    public override int __nbeab1e83c8c6cafd1ce05aec(int a, int b, int c)
    {
        int column = a - left;
        int row = b - top;
        if (column < 0 || row < 0 || column >= width || row >= height)
        {
            return outsideValue;
        }
        int index = row * width + column;
        if (index >= mask.Length)
        {
            return outsideValue;
        }
        return ((ctye[c] & 255) * (mask[index] & 255) / 255) << 24;
    }
}
