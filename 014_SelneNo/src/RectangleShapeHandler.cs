/*
 * Clips CDR rectangles to their rounded-rectangle path. Any other object yields a null clip path,
 * and EndDrawObject does nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class RectangleShapeHandler : ClipGraphicObjectBase
{
    internal override void EndDrawObject(CdrRenderContext context, CdrObject obj)
    {
    }

    protected override CompositeShape CreateClipPath(CdrObject obj, CdrRenderContext context)
    {
        var rect = obj as CdrRectangle;
        if (rect == null)
            return null;

        return CdrPathHelpers.CreateRoundedRectanglePath(rect);
    }
}
