/*
 * Wraps the styled-object render steps in a text frame built from the object's style.
 * ApplyObjectContent shrinks the object's rectangle by the style padding, sets that as the context
 * bounds, moves the transform to the rectangle's corner, clears the size and opens the frame. It
 * then hands off to RenderStyledContent. RenderObjectBody closes the frame afterwards, so the two
 * overrides must run as a pair for the same object. Objects that are not OdStyledObject are
 * skipped in both.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal abstract class OdStyledObjectPainter : StyledObjectRenderer
{
    protected abstract void RenderStyledContent(VectorRasterizationContext context, OdObject odObject);

    protected override void ApplyObjectContent(VectorRasterizationContext context, OdObject odObject)
    {
        OdStyledObject styledObject = odObject as OdStyledObject;
        if (styledObject == null)
        {
            return;
        }

        OdGraphicStyle style = styledObject.Style;
        if (style != null)
        {
            float paddingTop = style.PaddingTop;
            float paddingLeft = style.PaddingLeft;
            float paddingRight = style.PaddingRight;
            float paddingBottom = style.PaddingBottom;
            RectangleF rectangle = styledObject.Rectangle;
            // Example: rectangle (10,20,100,50) with padding top 5, left 4, right 6, bottom 5
            // gives content bounds (14,25,90,40). Padding larger than the rectangle gives a
            // negative width or height.
            RectangleF contentBounds = new RectangleF(
                rectangle.X + paddingLeft,
                rectangle.Y + paddingTop,
                rectangle.Width - (paddingLeft + paddingRight),
                rectangle.Height - (paddingTop + paddingBottom));
            context.SetBounds(contentBounds);
            context.GetRasterizer().GetTransform().SetLocation(rectangle.Location);
            context.SetSize(SizeF.Empty);
            // Opened only when a style exists; EndTextFrame in RenderObjectBody uses the same
            // Style check so the open and close stay matched.
            context.GetRasterizer().BeginTextFrame(rectangle, contentBounds, style.TextAlign, style.TransformInfo);
        }

        // Runs even when there is no style, in which case no frame is open and the context bounds
        // are left as they were.
        RenderStyledContent(context, odObject);
    }

    protected override void RenderObjectBody(VectorRasterizationContext context, OdObject odObject)
    {
        // The subclass hook runs before the frame is closed, so anything it draws still falls
        // inside the text frame.
        OnRenderObjectBody(context, odObject);
        OdStyledObject styledObject = odObject as OdStyledObject;
        if (styledObject == null)
        {
            return;
        }

        if (styledObject.Style != null)
        {
            context.GetRasterizer().EndTextFrame();
        }
    }

    protected virtual void OnRenderObjectBody(VectorRasterizationContext context, OdObject odObject)
    {
    }
}
