/// <summary>
/// Holds a width and height fixed at construction, plus source and target rectangles that can
/// change.
/// </summary>
internal sealed class DimensionedRegion : dzk
{
    readonly int width;
    readonly int height;
    Aspose.PSD.Rectangle sourceBounds;
    Aspose.PSD.Rectangle targetBounds;
    public DimensionedRegion(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
