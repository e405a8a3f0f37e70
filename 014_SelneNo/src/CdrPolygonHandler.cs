/*
 * Builds a clip path from a polygon object's points, applying the parent polygon transform when
 * there is one; ending the draw needs no work.
 */
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// The CdrPolygonHandler Class
/// </summary>
internal sealed class CdrPolygonHandler : ClipGraphicObjectBase
{
    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }

    protected override CompositeShape CreateClipPath(CdrObject cdrObject, CdrRenderContext context)
    {
        var polygon = cdrObject as CdrPolygon;
        if (polygon == null)
        {
            return null;
        }

        // A non-polygon object, missing points or an empty point list each give a null clip path
        // rather than an error.
        if (polygon.Points == null)
        {
            return null;
        }

        if (polygon.Points.Length == 0)
        {
            return null;
        }

        var polygonPath = CdrPath.BuildFromPoints(polygon.Points, polygon.PointTypes);
        // The cast reads cdrObject.Parent, which is the polygon's Parent, since polygon is
        // cdrObject itself.
        if (polygon.Parent is CdrPolygonTransform)
        {
            polygonPath = CdrPathHelpers.CreatePolygonTransform((CdrPolygonTransform)cdrObject.Parent, polygonPath);
        }

        return CdrPathHelpers.ConvertToPath(polygonPath, true);
    }
}
