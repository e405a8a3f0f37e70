/*
 * Base for renderers of OpenDocument objects. For a styled object with a style, it sets the
 * rasterizer's bounds to the object rectangle minus padding, then passes content drawing to
 * RenderObjectContent. On leaving, it runs the OnBeginObject hook and then calls apix for those
 * same styled objects.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal abstract class OdStyledObjectRenderer : StyledObjectHandler {
    protected abstract void RenderObjectContent(OdRasterizationContext renderingContext, OdObject styledObject);

    protected OdStyledObjectRenderer() {
    }

    protected override void ProcessObject(OdRasterizationContext renderingContext, OdObject obj) {
        // Objects that are not OdStyledObject return here, so their content is not rendered
        // either.
        if (!(obj is OdStyledObject odStyledObject))
            return;
        OdGraphicStyle style = odStyledObject.Style;
        if (style != null) {
            float paddingTop = style.PaddingTop;
            float paddingLeft = style.PaddingLeft;
            float paddingRight = style.PaddingRight;
            float paddingBottom = style.PaddingBottom;
            RectangleF rectangle = odStyledObject.Rectangle;
            // Example: a rectangle of (10,20,100,50) with left and right padding 5, top 2 and
            // bottom 3 gives (15,22,90,45).
            RectangleF textExtents = new RectangleF(rectangle.X + paddingLeft, rectangle.Y + paddingTop, rectangle.Width - (paddingLeft + paddingRight), rectangle.Height - (paddingTop + paddingBottom));
            renderingContext.SetBounds(textExtents);
            renderingContext.GetRasterizer().cztk().upf(rectangle.Location);
            renderingContext.SetPageSize(SizeF.Empty);
            renderingContext.GetRasterizer().apiu(rectangle, textExtents, style.TextAlign, style.TransformInfo);
        }
        this.RenderObjectContent(renderingContext, obj);
    }

    protected override void OnLeaveObjectCore(OdRasterizationContext renderingContext, OdObject obj) {
        this.OnBeginObject(renderingContext, obj);
        // Uses the same condition as ProcessObject, so apix runs only when the styled setup ran.
        if (!(obj is OdStyledObject odStyledObject) || odStyledObject.Style == null)
            return;
        renderingContext.GetRasterizer().apix();
    }

    protected virtual void OnBeginObject(OdRasterizationContext renderingContext, OdObject obj) {
    }
}
