/// <summary>
/// Tracks a view position as row, column, layer and level, together with a current canvas and a
/// path buffer whose scale comes from the DPI given at construction. The buffer is created once and
/// cannot be replaced. The canvas can be set directly or exchanged with SwapCanvas, which also
/// marks the new canvas as selected.
/// </summary>
internal sealed class ViewState2
{
    private int row;
    private int column;
    private int layer;
    private int level;
    private BoundingBox10 canvas;
    private readonly PathBuilder2 buffer;
    public ViewState2(int dpi)
    {
        // The scale is 1024 divided by dpi in floating point. A dpi of 96 gives about 10.67 and a
        // dpi of 1024 gives 1. A dpi of 0 gives positive infinity instead of an exception, because
        // the division is done in float.
        buffer = new PathBuilder2(1024f / dpi);
    }
    public int GetRow()
    {
        return row;
    }
    public void SetRow(int value)
    {
        row = value;
    }
    public int GetColumn()
    {
        return column;
    }
    public void SetColumn(int value)
    {
        column = value;
    }
    public int GetLayer()
    {
        return layer;
    }
    public void SetLayer(int value)
    {
        layer = value;
    }
    public int GetLevel()
    {
        return level;
    }
    public void SetLevel(int value)
    {
        level = value;
    }
    public PathBuilder2 GetBuffer()
    {
        return buffer;
    }
    public BoundingBox10 GetCanvas()
    {
        return canvas;
    }
    public void SetCanvas(BoundingBox10 value)
    {
        canvas = value;
    }
    /// <summary>
    /// Returns the canvas that was current before the call, which is null if none has been set yet.
    /// </summary>
    public BoundingBox10 SwapCanvas(BoundingBox10 value)
    {
        BoundingBox10 r = canvas;
        // With a null argument the current canvas stays in place and is returned, so the call only
        // reads.
        if (value != null)
        {
            canvas = value;
            // Only a canvas set through this method is marked as selected. SetCanvas does not mark
            // it, and the canvas that is replaced is not unmarked here.
            canvas.SetIsSelected(true);
        }

        return r;
    }
}
