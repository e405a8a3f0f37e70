/// <summary>
/// Holds a single ZenviNor.Rectangle bounds value behind a plain public getter and setter.
/// </summary>
internal sealed class BoundsHolder7 : ShapeBase2
{
    private ZenviNor.Rectangle bounds;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle bounds)
    {
        this.bounds = bounds;
    }
}
