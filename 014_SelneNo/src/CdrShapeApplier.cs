/*
 * Turns a NURBS curve into a path when bounds are updated, keeps that path, and sets it as the
 * rasterizer's clip when the object is drawn. UpdateBoundsPixels must run first; until then
 * DrawObject does nothing.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrShapeApplier : CdrObjectRenderer
{
    private CompositeShape bounds;

    internal override void DrawObject(CdrRenderContext canvas, CdrObject objectInfo)
    {
        if (this.bounds == null)
        {
            return;
        }

        var g = canvas.GetRasterization();
        // The cast assumes the drawn object is a CdrNurbsCurve; an open curve passes true as the
        // second SetClip argument.
        g.SetClip(this.bounds, !((CdrNurbsCurve)objectInfo).IsClosed);
    }

    internal override void EndDrawObject(CdrRenderContext canvas, CdrObject objectInfo)
    {
    }

    internal override void UpdateBoundsPixels(CdrGraphicObject objectInfo, CdrRenderContext canvas)
    {
        var @object = objectInfo as CdrNurbsCurve;
        if (@object == null)
        {
            return;
        }

        this.bounds = CdrPathHelpers.CreateCurvePath(@object);
        @object.BoundsInPixels = CdrPathHelpers.GetPathBounds(this.bounds);
    }
}
