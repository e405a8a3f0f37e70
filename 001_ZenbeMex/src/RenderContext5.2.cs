/// <summary>
/// Holds the column group, paragraph bounds and position used for rendering.
/// </summary>
internal sealed class RenderContext5
{
    private readonly ColumnGroup columnGroup;

    private readonly ParagraphBoundsGroup boundsGroup;

    private readonly PositionInfo2 positionInfo;

    internal RenderContext5(ParagraphBoundsGroup bounds, ColumnGroup columns, PositionInfo2 position)
    {
        boundsGroup = bounds;
        columnGroup = columns;
        positionInfo = position;
    }

    public ColumnGroup GetRenderer()
    {
        return columnGroup;
    }

    public ParagraphBoundsGroup GetDocument()
    {
        return boundsGroup;
    }

    public PositionInfo2 GetLayout()
    {
        return positionInfo;
    }
}
