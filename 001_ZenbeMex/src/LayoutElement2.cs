/// <summary>
/// Abstract layout node holding a container group, an outer bounds rectangle, an optional content
/// rectangle, a position, a level and a right-to-left flag; subclasses supply HasContent and
/// Accept, and only they can set the level. Offset moves the bounds and the position by the same
/// delta so the two stay in step. EffectiveBounds prefers the content rectangle and falls back to
/// the bounds while the content rectangle is empty, as it is by default. StartEdge and EndEdge swap
/// sides for right-to-left, so horizontal bounds from 10 to 50 give a start of 50 and an end of 10.
/// CenterX always uses the outer bounds.
/// </summary>
internal abstract class LayoutElement2
{
    public abstract bool HasContent();

    public abstract void Accept(NodeVisitor p0);

    protected LayoutElement2()
    {
    }

    public ShapeGroup2 Container()
    {
        return this.container;
    }

    public void Container(ShapeGroup2 value)
    {
        this.container = value;
    }

    public System.Drawing.RectangleF Bounds()
    {
        return this.bounds;
    }

    public void Bounds(System.Drawing.RectangleF value)
    {
        this.bounds = value;
    }

    public System.Drawing.RectangleF ContentBounds()
    {
        return this.contentBounds;
    }

    internal void ContentBounds(System.Drawing.RectangleF value)
    {
        this.contentBounds = value;
    }

    public System.Drawing.PointF Position()
    {
        return this.position;
    }

    public void Position(System.Drawing.PointF value)
    {
        this.position = value;
    }

    public virtual int Level()
    {
        return this.level;
    }

    protected virtual void SetLevel(int value)
    {
        this.level = value;
    }

    public bool IsRightToLeft()
    {
        return this.isRightToLeft;
    }

    public void IsRightToLeft(bool value)
    {
        this.isRightToLeft = value;
    }

    public void Offset(System.Drawing.PointF d)
    {
        System.Drawing.RectangleF value = this.Bounds();
        value.Offset(d);
        this.Bounds(value);
        this.Position(RectangleExtensions.Add(this.Position(), d));
    }

    public System.Drawing.RectangleF EffectiveBounds()
    {
        if (!this.ContentBounds().IsEmpty)
        {
            return this.ContentBounds();
        }
        return this.Bounds();
    }

    public float StartEdge(bool effective)
    {
        if (!this.IsRightToLeft())
        {
            return (effective ? this.EffectiveBounds() : this.Bounds()).Left;
        }
        return (effective ? this.EffectiveBounds() : this.Bounds()).Right;
    }

    public float EndEdge(bool effective)
    {
        if (!this.IsRightToLeft())
        {
            return (effective ? this.EffectiveBounds() : this.Bounds()).Right;
        }
        return (effective ? this.EffectiveBounds() : this.Bounds()).Left;
    }

    public float CenterX()
    {
        return (this.Bounds().Left + this.Bounds().Right) / 2f;
    }

    private int level;

    private ShapeGroup2 container;

    private System.Drawing.RectangleF bounds;

    private System.Drawing.RectangleF contentBounds;

    private System.Drawing.PointF position;

    private bool isRightToLeft;
}
