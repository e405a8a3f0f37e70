/// <summary>
/// Base class for an element with a position, a border and a padding pair. The position starts at
/// Offset2D.Zero. GetBoundingBox builds the inner rectangle: it moves the position right by the
/// border's green value and down by its red value, and shrinks the padding width by green plus blue
/// and the height by red plus alpha. Example: position (10, 20), border red 1, green 2, blue 3,
/// alpha 4, and padding (100, 50) give the rectangle (12, 21, 95, 45). Render, MoveTo, OffsetX and
/// OffsetY all set the position through the overridable AssignPosition. Render then adds GetItems
/// to the target.
/// </summary>
internal abstract class PlacedElement : PathNode
{
    private Color4 border;
    private Offset2D position = Offset2D.Zero;
    private FloatPoint padding = FloatPoint.Empty;

    public abstract NodeBase5[] GetItems();

    protected PlacedElement()
    {
    }

    public virtual Offset2D GetPosition()
    {
        return position;
    }

    public virtual void SetPosition(Offset2D value)
    {
        position = value;
    }

    public virtual FloatPoint GetPadding()
    {
        return padding;
    }

    public virtual Color4 GetBorder()
    {
        return border;
    }

    public virtual void SetBorder(Color4 value)
    {
        border = value;
    }

    public virtual FloatRect GetBoundingBox()
    {
        Offset2D current = GetPosition();
        float x = current.GetX();
        Color4 frame = GetBorder();
        float left = x + frame.GetGreen();
        current = GetPosition();
        float top = current.GetY() + GetBorder().GetRed();
        float width = GetPadding().GetX() - GetBorder().GetGreen() - GetBorder().GetBlue();
        float height = GetPadding().GetY() - GetBorder().GetRed() - GetBorder().GetAlpha();
        return new FloatRect(left, top, width, height);
    }

    public virtual void AssignPosition(Offset2D value)
    {
        position = value;
    }

    public void MoveTo(float x, float y)
    {
        AssignPosition(new Offset2D(x, y));
    }

    public void OffsetY(float delta)
    {
        MoveTo(GetPosition().GetX(), GetPosition().GetY() + delta);
    }

    public void OffsetX(float delta)
    {
        MoveTo(GetPosition().GetX() + delta, GetPosition().GetY());
    }

    public virtual void Render(ToleranceValue target, Offset2D location)
    {
        AssignPosition(location);
        target.AddChildren(GetItems());
    }

    public void RenderAt(ToleranceValue target, float x, float y)
    {
        Render(target, new Offset2D(x, y));
    }
}
