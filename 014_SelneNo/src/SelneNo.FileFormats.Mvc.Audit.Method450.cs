/*
 * Walks a CDR object tree, and each node's handler opens and closes that node around its children.
 * Subclasses supply BeginObject and EndObject. For graphic objects, RenderRecursive first fills in
 * the pixel bounds and the rasterizer brush. It then descends into visible containers through
 * handlers from CdrObjectFactory3.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal abstract class CdrTreeRenderer {
    internal abstract void BeginObject(CdrRasterizer rasterizer, CdrObject cdrObject);
    internal abstract void EndObject(CdrRasterizer rasterizer, CdrObject cdrObject);
    protected CdrTreeRenderer() {
    }
    internal virtual void RenderRecursive(CdrRasterizer rasterizer, CdrObject cdrObject, CdrRenderSettings settings) {
        CdrGraphicObject graphic = cdrObject as CdrGraphicObject;
        if (graphic != null) {
            CdrClipPathBase clipPath = this as CdrClipPathBase;
            if (clipPath != null) {
                clipPath.BuildClipPath(cdrObject, rasterizer);
            }
            // Bounds must be set before the brush, because the fill brush is built from the
            // transformed BoundsInPixels.
            UpdateBounds(graphic, rasterizer);
            if (rasterizer.GetFillStyle() != null) {
                RectangleF bounds = GraphicsConversions.ToAspose(rasterizer.GetOptions().GetTransform().TransformRect(GraphicsConversions.ToDrawing(graphic.BoundsInPixels)));
                BrushBase brush = CdrConversion.CreateFillBrush(rasterizer.GetFillStyle(), bounds, rasterizer.GetOptions().GetTransform(), rasterizer.GetPageInfo());
                rasterizer.GetOptions().SetBrush(brush);
            } else {
                // Clearing the brush keeps the fill of an earlier object from applying to an
                // object that has none.
                rasterizer.GetOptions().SetBrush(null);
            }
        }
        CdrObjectContainer container = cdrObject as CdrObjectContainer;
        if (container != null) {
            if (!container.Hidden || settings.IsRenderingHidden()) {
                BeginObject(rasterizer, cdrObject);
            }
        } else {
            BeginObject(rasterizer, cdrObject);
        }
        if (container != null) {
            if (!container.Hidden || settings.IsRenderingHidden()) {
                for (int i = 0; i < container.Childs.Count; i++) {
                    CdrObject child = container.Childs[i];
                    CdrTreeRenderer handler = CdrObjectFactory3.CreateHandler(child);
                    // A child without a handler is skipped together with its whole subtree.
                    if (handler != null) {
                        handler.RenderRecursive(rasterizer, child, settings);
                    }
                }
            }
        }
        // EndObject runs for every node, including hidden containers whose BeginObject was
        // skipped, so each implementation has to handle an end with no matching begin.
        EndObject(rasterizer, cdrObject);
    }
    internal virtual void UpdateBounds(CdrGraphicObject graphic, CdrRasterizer rasterizer) {
        graphic.BoundsInPixels = new RectangleF(0f, 0f, CdrConversion.ToPixels(graphic.Width), -CdrConversion.ToPixels(graphic.Height));
    }
}
