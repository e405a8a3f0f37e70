/*
 * Pairs a shape group with a rectangle fixed at construction: the union of the given area and the
 * bounds that BoundsCalculator.dtwu computes for that group.
 */
using System.Drawing;

internal sealed class ElementBounds
{
    private readonly ShapeGroup element;

    private readonly RectangleF bounds;

    internal ElementBounds(ShapeGroup group, RectangleF area)
    {
        this.element = group;
        BoundsCalculator calculator = new BoundsCalculator();
        RectangleF shapeBounds = calculator.dtwu(group);
        this.bounds = RectangleF.Union(area, shapeBounds);
    }

    public ShapeGroup Element()
    {
        return this.element;
    }

    public RectangleF Bounds()
    {
        return this.bounds;
    }
}
