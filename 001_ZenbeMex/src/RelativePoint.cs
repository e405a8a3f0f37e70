/// <summary>
/// Scales a size from a source box to a target box, multiplying width by targetWidth/sourceWidth
/// and height by targetHeight/sourceHeight, and throws if either source dimension is zero.
/// </summary>
internal sealed class RelativePoint
{
    private readonly int sourceHeight;
    private readonly int targetHeight;
    private readonly int sourceWidth;
    private readonly int targetWidth;

    /// <summary>
    /// Arguments come heights first, then widths.
    /// </summary>
    public RelativePoint(int sourceHeight, int targetHeight, int sourceWidth, int targetWidth)
    {
        this.sourceHeight = sourceHeight;
        this.targetHeight = targetHeight;
        this.sourceWidth = sourceWidth;
        this.targetWidth = targetWidth;
    }

    public System.Drawing.SizeF Scale(System.Drawing.SizeF size)
    {
        if (GetSourceHeight() == 0 || GetSourceWidth() == 0)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076961278));
        // The float product is formed before dividing; e.g. width 100 with source 200 and target
        // 400 gives 200.
        return new System.Drawing.SizeF(size.Width * GetTargetWidth() / GetSourceWidth(), size.Height * GetTargetHeight() / GetSourceHeight());
    }

    public int GetSourceHeight()
    {
        return sourceHeight;
    }

    public int GetTargetHeight()
    {
        return targetHeight;
    }

    public int GetSourceWidth()
    {
        return sourceWidth;
    }

    public int GetTargetWidth()
    {
        return targetWidth;
    }
}
