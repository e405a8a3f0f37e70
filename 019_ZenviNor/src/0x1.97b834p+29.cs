/*
 * Turns the inherited curve's center into Bezier drawables. It builds one point offset along X
 * from the center and asks CurveGeometry2.CreateArcPatches for control-point patches. Each patch
 * is wrapped in its own BezierCurve that shares the given properties, kept in patch order.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class BezierDrawableProvider : IgesCurveBase2
{
    public override IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        // The same point is passed as both the second and third argument of CreateArcPatches.
        Point3D point3D = new Point3D(base.Center.X + base.StartAngle / 2.0, base.Center.Y, base.Center.Z);
        Point3D[][] array = CurveGeometry2.CreateArcPatches(base.Center, point3D, point3D);
        IIgesDrawable[] array2 = new IIgesDrawable[array.Length];
        for (int num = 0; num < array.Length; num++)
        {
            array2[num] = new BezierCurve(properties, array[num]);
        }

        return array2;
    }
}
