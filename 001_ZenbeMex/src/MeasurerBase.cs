/*
 * Abstract layout measurer with four abstract hooks for measuring, arranging sizes and rectangles,
 * and laying out a block. CreateFor picks a concrete subclass by comparing a device name against
 * two strings from StringTable2. MeasureSize wraps a width and height into a SizeF and passes it
 * to MeasureOverride.
 */
using System.Drawing;

internal abstract class MeasurerBase
{
    public abstract SizeF MeasureOverride(SizeF size);

    public abstract SizeF ArrangeOverride(SizeF size);

    public abstract RectangleF ArrangeRectOverride(RectangleF rect);

    public abstract IRenderNode LayoutBlock(FlagSet19 flags, FileFormat format);

    protected MeasurerBase()
    {
    }

    /// <summary>
    /// Returns instance of specific measurer.
    /// </summary>
    /// <param name="name">Device name.</param>
    public static MeasurerBase CreateFor(string name)
    {
        if (name == StringTable2.Lookup(-2076764489))
        {
            return new PassThroughLayout();
        }
        else if (name == StringTable2.Lookup(-2076764499))
        {
            return new ShapeGeometryTransformer();
        }
        else
        {
            // Any other name, null included, fails both equality tests and ends here with an
            // exception.
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076764453));
        }
    }

    public SizeF MeasureSize(float width, float height)
    {
        return MeasureOverride(new SizeF(width, height));
    }
}
