/// <summary>
/// Stores source and target pixel arrays and geometry, but AccumulateRow reads only the source. It
/// treats each index as a group of four ints and adds the per-channel difference between the two
/// groups to totals. For example, fromIndex 2 and toIndex 5 add elements 20–23 minus elements 8–11.
/// </summary>
internal sealed class PixelDeltaAccumulator : ArgbDeltaHelper
{
    private int offsetX;

    private int offsetY;

    private int sourceWidth;

    private int[] targetPixels;

    private global::ZenviNor.Rectangle targetBounds;

    private int[] sourcePixels;

    public PixelDeltaAccumulator(int[] source, global::ZenviNor.Rectangle sourceBounds, int[] target, global::ZenviNor.Rectangle targetRectangle, int startX, int startY, int radiusX, int radiusY)
    {
        sourcePixels = source;
        targetPixels = target;
        targetBounds = targetRectangle;
        sourceWidth = sourceBounds.Width;
        offsetX = startX;
        offsetY = startY;
    }

    public void AccumulateRow(int fromIndex, int toIndex, ref int[] totals)
    {
        for (int i = 0; i < 4; i++)
        {
            int delta = sourcePixels[i + (toIndex << 2)] - sourcePixels[i + (fromIndex << 2)];
            if (delta != 0)
            {
                totals[i] += delta;
            }
        }
    }
}
