/*
 * Builds the drawables for an arc-based curve. CreateDrawables passes the first three points to
 * CurveGeometry2.CreateArcPatches and wraps each returned patch in its own BezierCurve, all
 * sharing one properties object.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class BezierCurveBuilder : ArcBasedCurveBase
{
    protected override double ComputeRadius()
    {
        return EndParameter / 2.0;
    }

    protected override double[] GetKnotValues()
    {
        // No knots: the result is an empty array, not null.
        return new double[0];
    }

    protected override IIgesDrawable[] CreateDrawables(Point3D[] points, IDrawableProperties properties)
    {
        Point3D[][] patches = CurveGeometry2.CreateArcPatches(points[0], points[1], points[2]);
        IIgesDrawable[] drawables = new IIgesDrawable[patches.Length];
        for (int i = 0; i < patches.Length; i++)
        {
            drawables[i] = new BezierCurve(properties, patches[i]);
        }
        return drawables;
    }
}
