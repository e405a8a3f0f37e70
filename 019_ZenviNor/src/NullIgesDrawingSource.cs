/*
 * An arc-based curve that yields nothing: zero radius, no knot values and an empty drawable array
 * for any points and properties.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class NullIgesDrawingSource : ArcBasedCurveBase
{
    protected override double ComputeRadius()
    {
        return 0.0;
    }

    protected override double[] GetKnotValues()
    {
        return new double[0];
    }

    protected override IIgesDrawable[] CreateDrawables(Point3D[] points, IDrawableProperties properties)
    {
        return new IIgesDrawable[0];
    }
}
