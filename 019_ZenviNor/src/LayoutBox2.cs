/// <summary>
/// Holds a rectangle and two points in mutable fields with plain getters and setters; no member
/// checks or relates them, so callers keep bounds, anchor and origin consistent.
/// </summary>
internal sealed class LayoutBox2 : ShapeBase2
{
    private ZenviNor.Rectangle bounds;

    private ZenviNor.Point anchor;

    private ZenviNor.Point origin;

    public ZenviNor.Rectangle GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public ZenviNor.Point GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(ZenviNor.Point value)
    {
        anchor = value;
    }

    public ZenviNor.Point GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(ZenviNor.Point value)
    {
        origin = value;
    }
}
