/// <summary>
/// Builds this curve's drawables as Bezier curves made from two sets of arc patches, the first from
/// StartAngle and the second from EndAngle, returned in that order.
/// </summary>
internal sealed class CircleBezierFactory : IgesCurveBase2
{
    public override ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties)
    {
        // The arc point lies on the X line through Center, offset by half of StartAngle, and is
        // passed as both arc ends; e.g. Center (10,0,0) with StartAngle 4 gives (12,0,0).
        var point = new ZenviNor.Primitives.Point3D
            (Center.X + StartAngle / 2.0, Center.Y, Center.Z);

        ZenviNor.Primitives.Point3D[][] patches
            = CurveGeometry2.CreateArcPatches(Center, point, point);

        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] firstHalf
            = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[patches.Length];
        int index;

        for (index = 0; index < patches.Length; index++)
            firstHalf[index]
                = new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(properties, patches[index]);

        point = new ZenviNor.Primitives.Point3D(Center.X + EndAngle / 2.0,
            Center.Y, Center.Z);
        patches = CurveGeometry2.CreateArcPatches(Center, point, point);

        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] result
            = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[patches.Length + firstHalf.Length];

        // The StartAngle curves fill the front of the result, and the EndAngle curves follow from
        // index firstHalf.Length.
        global::System.Array.Copy(firstHalf, result, firstHalf.Length);

        for (int patchIndex = 0; patchIndex < patches.Length; patchIndex++)
            result[patchIndex + firstHalf.Length] = new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(properties, patches[patchIndex]);

        return result;
    }
}
