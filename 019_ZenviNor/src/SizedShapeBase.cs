/// <summary>
/// Holds a width and a height for shapes, with width 10 and height 0 when only a color is given.
/// The four-argument constructor also sets the inherited thickness. Both accessors are virtual so
/// subclasses can override them.
/// </summary>
internal abstract class SizedShapeBase : ElementBase4
{
    internal float height;
    internal float width = 10f;

    public SizedShapeBase(EntityColor color) : base(color)
    {
    }

    public SizedShapeBase(EntityColor color, float width, float height) : base(color)
    {
        this.width = width;
        this.height = height;
    }

    public SizedShapeBase(EntityColor color, float width, float height, float thickness) : base(EntityColor.Custom)
    {
        this.width = width;
        this.height = height;
        this.thickness = thickness;
    }

    public virtual float GetWidth()
    {
        return width;
    }

    public virtual void SetWidth(float value)
    {
        width = value;
    }

    public virtual float GetHeight()
    {
        return height;
    }

    public virtual void SetHeight(float value)
    {
        height = value;
    }
}
