/*
 * Builds a rectangle with rounded ends, centered at the origin in the XY plane, from two straight
 * polylines for the top and bottom edges and Bezier patches for the left and right arcs.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesFilletedRectangle : IgesCurveBase2
{
    public override IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        // The width is StartAngle minus EndAngle and the height is EndAngle. StartAngle 10 and
        // EndAngle 4 give corners at x = ±3 and y = ±2, with arc centers at (±3, 0, 0).
        var width = StartAngle - EndAngle;
        var halfHeight = EndAngle / 2;
        var topLeft = new Point3D(-width / 2, halfHeight, 0);
        var topRight = new Point3D(width / 2, halfHeight, 0);
        var bottomLeft = new Point3D(-width / 2, -halfHeight, 0);
        var bottomRight = new Point3D(width / 2, -halfHeight, 0);
        var leftCenter = new Point3D(-width / 2, 0, 0);
        var rightCenter = new Point3D(width / 2, 0, 0);
        // The left arc runs from the top-left corner to the bottom-left corner, and the right arc
        // from the bottom-right corner to the top-right corner.
        var leftArcs = CurveGeometry2.CreateArcPatches(leftCenter, topLeft, bottomLeft);
        var rightArcs = CurveGeometry2.CreateArcPatches(rightCenter, bottomRight, topRight);
        // Slots 0 and 1 hold the two lines, followed by the left patches and then the right
        // patches.
        var drawables = new IIgesDrawable[2 + leftArcs.Length + rightArcs.Length];
        drawables[0] = new Polyline(properties, new[] { topLeft, topRight });
        drawables[1] = new Polyline(properties, new[] { bottomLeft, bottomRight });
        for (var index = 0; index < leftArcs.Length; index++)
        {
            drawables[2 + index] = new BezierCurve(properties, leftArcs[index]);
        }

        for (var index = 0; index < rightArcs.Length; index++)
        {
            drawables[2 + leftArcs.Length + index] = new BezierCurve(properties, rightArcs[index]);
        }

        return drawables;
    }
}
