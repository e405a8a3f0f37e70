/*
 * Abstract base for point and size layout strategies. Its abstract members cover layout,
 * measuring, positions and offsets, and CreateByName maps a name string to one of four concrete
 * subclasses.
 */
using System;
using System.Drawing;

internal abstract class LayoutEngine2
{
    public abstract void Layout(ItemKey item, SizeF size, LayoutContext layout);
    public abstract void Layout(ItemKey item, float width, LayoutContext layout);
    public abstract float MeasureHeight(SizeF size);
    public abstract float MeasureWidth(SizeF size);
    public abstract SizeF ComputeSize(float width, float height);
    public abstract AnchorPoint GetLayout(ItemKey item);
    public abstract AnchorPoint GetBounds(ItemKey item);
    public abstract PointF GetPosition(float x, float y, float extent, SizeF size);
    public abstract float ComputeOffset(float position, SizeF size, FlagSet19 mode, FileFormat measure);

    protected LayoutEngine2()
    {
    }

    /// <summary>
    /// Creates an instance of the layout kind based on provided string.
    /// </summary>
    public static LayoutEngine2 CreateByName(string name)
    {
        // Names are compared in order against four table strings. Each match yields a new
        // instance. A null or unmatched name falls through to the InvalidOperationException.
        if (name == StringTable2.Lookup(-2076764198))
            return new ScaledPointMapper();
        if (name == StringTable2.Lookup(-2076764202))
            return new IdentityPointMapper();
        if (name == StringTable2.Lookup(-2076764222))
            return new MirroredPointLayout();
        if (name == StringTable2.Lookup(-2076764162))
            return new PointSwapper();

        throw new InvalidOperationException(StringTable2.Lookup(-2076764182));
    }
}
