/*
 * Turns a CDR curve object into a clip path built from its points and point types, and does
 * nothing when the object's drawing ends.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrCurveConverter : ClipGraphicObjectBase
{
    internal override void EndDrawObject(CdrRenderContext context, CdrObject source)
    {
    }

    protected override CompositeShape CreateClipPath(CdrObject source, CdrRenderContext context)
    {
        var curve = source as CdrCurve;
        // A source that is not a curve, or a curve with null or empty points, gives a null clip
        // path.
        if (curve == null) return null;
        if (curve.Points == null) return null;
        if (curve.Points.Length == 0) return null;

        return CdrPathHelpers.ConvertToPath(CdrPath.BuildFromPoints(curve.Points, curve.PointTypes), false);
    }
}
