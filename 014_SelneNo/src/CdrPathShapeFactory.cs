/*
 * Supplies clip paths for CDR path objects: a CdrPathObject's points and point types are rebuilt
 * into a path and converted, and any other object yields null.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrPathShapeFactory : ClipGraphicObjectBase
{
    internal override void EndDrawObject(CdrRenderContext graphics, CdrObject cdrObject)
    {
    }

    protected override CompositeShape CreateClipPath(CdrObject cdrObject, CdrRenderContext vectorGraphics)
    {
        CdrPathObject polygon = cdrObject as CdrPathObject;
        return polygon == null ? null : CdrPathHelpers.ConvertToPath(CdrPath.BuildFromPoints(polygon.Points, polygon.PointTypes), true);
    }
}
