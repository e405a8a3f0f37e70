/*
 * Turns each point of a shape's offsets, or of a given coordinate array, into a pair of flags that
 * say whether the point lies past the coordinate origin horizontally and vertically. An origin of
 * zero on both axes yields null.
 */
using System.Drawing;
using ZenbeMex.Drawing;

/// <summary>
/// Computes inset flags of shape points.
/// </summary>
internal static class ShapeBoundsCalculator
{
    internal static InsetPair[] GetShapeBounds(Shape shape)
    {
        if (shape.GetCoordOriginX() == 0 && shape.GetCoordOriginY() == 0)
            return null;

        var offset = shape.GetOffset();
        // A shape with a nonzero origin but no offsets also yields null, while GetPointsBounds
        // returns an empty array for empty input.
        if (offset.Length == 0)
            return null;

        var result = new InsetPair[offset.Length];
        var left = shape.GetCoordOriginX();
        var top = shape.GetCoordOriginY();

        for (var i = 0; i < result.Length; i++)
            result[i] = ToInsetPair(offset[i], left, top);

        return result;
    }

    internal static InsetPair[] GetPointsBounds(PointF[] coordinates, int left, int top)
    {
        if (left == 0 && top == 0)
            return null;

        var result = new InsetPair[coordinates.Length];
        for (var i = 0; i < result.Length; i++)
            result[i] = InsetPair.FromPoint(coordinates[i], left, top);

        return result;
    }

    private static InsetPair ToInsetPair(PointPair offset, int left, int top)
    {
        // Each test is strictly greater and is false for an empty component: with left 100, an
        // offset of 150 is beyond the origin but 100 is not.
        var beyondLeft = !offset.Horizontal().IsEmpty() && offset.Horizontal().GetValue() > left;
        var beyondTop = !offset.Vertical().IsEmpty() && offset.Vertical().GetValue() > top;
        return new InsetPair(beyondLeft, beyondTop);
    }
}
