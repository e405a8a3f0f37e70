/*
 * Measurer that transposes geometry: sizes swap width and height, and rectangles swap both their
 * location coordinates and their size. For example, x 10, y 20, w 30, h 40 becomes x 20, y 10, w
 * 40, h 30. LayoutBlock creates a new node for three block types and throws for any other.
 */
using System;
using System.Drawing;

internal sealed class ShapeGeometryTransformer
    : MeasurerBase
{
    public ShapeGeometryTransformer()
    {
    }

    /// <summary>
    /// Measure and arrange both just transpose, so applying either one twice returns the original
    /// size.
    /// </summary>
    public override SizeF MeasureOverride(SizeF size)
    {
        return YuvToRgb(size);
    }

    public override SizeF ArrangeOverride(SizeF size)
    {
        return YuvToRgb(size);
    }

    public override RectangleF ArrangeRectOverride(RectangleF location)
    {
        return new RectangleF(YuvToRgb(location.Location), YuvToRgb(location.Size));
    }

    private static SizeF YuvToRgb(SizeF size)
    {
        // Swap width and height.
        return new SizeF(size.Height, size.Width);
    }

    private static PointF YuvToRgb(PointF s)
    {
        // Swaps the coordinates.
        return new PointF(s.Y, s.X);
    }

    public override IRenderNode LayoutBlock(FlagSet19 blockType, FileFormat format)
    {
        switch (blockType)
        {
            case FlagSet19.Text:
                return new TextNode();
            case FlagSet19.Image:
                return new ImageNode();
            case FlagSet19.Field:
                return new FieldNode3();
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076764667));
        }
    }
}
