/// <summary>
/// Stores two points that are read and written as start and end. The setters assign them as given,
/// with no ordering or check between them.
/// </summary>
internal sealed class LineSegment3 : RectangleHolder
{
    private ZenviNor.Point minimum;
    private ZenviNor.Point maximum;

    public ZenviNor.Point GetStart()
    {
        return this.minimum;
    }

    public void SetStart(ZenviNor.Point minimum)
    {
        this.minimum = minimum;
    }

    public ZenviNor.Point GetEnd()
    {
        return this.maximum;
    }

    public void SetEnd(ZenviNor.Point maximum)
    {
        this.maximum = maximum;
    }
}
