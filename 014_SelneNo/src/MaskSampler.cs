/// <summary>
/// Samples a row-major byte mask laid over a segment's rectangle. GetBackgroundColor moves the byte
/// at (x − left, y − top) into the top 8 bits. It returns the segment's default color, shifted the
/// same way, outside the rectangle, when there is no mask, or past the mask's end. The index is
/// computed as a long so that row times width cannot overflow.
/// </summary>
internal sealed class MaskSampler : BigEndianReader6
{
    private int left;
    private int top;
    private int width;
    private int height;
    private int defaultColor;
    public MaskSampler(byte[] mask, ImageSegment segment)
    {
        cmog = mask;
        left = segment.GetLeft();
        width = segment.GetRight() - left;
        top = segment.GetTop();
        height = segment.GetBottom() - top;
        defaultColor = segment.GetDefaultColor() << 24;
    }
    public override int GetBackgroundColor(int x, int y, int layer)
    {
        int offsetX = x - left;
        int offsetY = y - top;
        if (offsetX < 0 || offsetY < 0 || offsetX >= width || offsetY >= height)
        {
            return defaultColor;
        }
        long index = (long)offsetY * width + offsetX;
        if (cmog == null || index >= cmog.Length)
        {
            return defaultColor;
        }
        return cmog[index] << 24;
    }
}
