/*
 * Draws playback records and images onto the Graphics taken from the resolver. For a record, it
 * may scale the transform for high-DPI devices and applies the stored clip narrowed to the bounds
 * region. It then passes the record to the handler and restores the transform afterwards. The
 * image and clip overloads go straight to the Graphics or to an image renderer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class HandlerPainter : IPainter
{
    public HandlerPainter(PaintContext2 context) : base(context) { }

    public override void Render(EmfPlusRecord record, ObjectResolver resolver)
    {
        System.Drawing.Graphics graphics = resolver.Resolve<System.Drawing.Graphics>();
        // Saved here so the finally block can put back the transform that was in place before any
        // DPI scaling.
        System.Drawing.Drawing2D.Matrix originalTransform = graphics.Transform;
        // Integer division gives whole multiples only: 192 dpi gives 2, but 144 dpi gives 1, so no
        // scaling happens.
        int dpiScale = record.GetHeader().GetDevice().GetDpi() / 96;
        if (resolver.GetUnitType() == RecordKind4.UnitTypeDisplay && dpiScale > 1)
        {
            System.Drawing.Drawing2D.Matrix scaledTransform = graphics.Transform;
            // Append applies the scale after the existing transform, so the whole output grows by
            // the DPI factor.
            using (System.Drawing.Drawing2D.Matrix scale = new System.Drawing.Drawing2D.Matrix((float)dpiScale, 0.0f, 0.0f, (float)dpiScale, 0.0f, 0.0f))
            {
                scaledTransform.Multiply(scale, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
            graphics.Transform = scaledTransform;
            scaledTransform.Dispose();
        }
        try
        {
            // The returned flag is stored back on the resolver so later calls get the updated
            // dirty state.
            resolver.isDirty = GraphicsHelper.ApplyClip(graphics, resolver.GetClipRegion(), resolver.GetCombinedTransform(), resolver.isDirty);
            // Cloned because Transform below changes the region in place, and the resolver's
            // bounds must stay as they are.
            System.Drawing.Region bounds = resolver.GetBoundsRegion().Clone();
            System.Drawing.Drawing2D.Matrix inverse = resolver.GetCombinedTransform();
            inverse.Invert();
            // The inverse of the combined transform carries the bounds into the coordinates the
            // clip is intersected in.
            bounds.Transform(inverse);
            GraphicsHelper.IntersectClip(graphics, bounds);
            bounds.Dispose();
            recordHandler.Invoke(record, resolver);
        }
        finally
        {
            graphics.Transform = originalTransform;
            originalTransform.Dispose();
        }
    }

    public override void Render(System.Drawing.Image image, System.Drawing.PointF[] points, System.Drawing.RectangleF sourceRect, System.Drawing.GraphicsUnit unit, System.Drawing.Imaging.ImageAttributes attributes, ObjectResolver resolver)
    {
        GraphicsHelper.DrawImage(image, points, sourceRect, unit, attributes, resolver.Resolve<System.Drawing.Graphics>());
    }

    public override void Render(ImageSource source, System.Drawing.PointF[] points, System.Drawing.Drawing2D.Matrix transform, System.Drawing.RectangleF sourceRect, ObjectResolver resolver)
    {
        ImageRenderer2 renderer = ImageRenderer2.Create(source);
        // Prepare runs against the resolver's bitmap before Render draws with the given transform.
        renderer.Prepare(resolver.GetBitmap());
        renderer.Render(resolver.Resolve<System.Drawing.Graphics>(), transform);
    }

    public override void Render(System.Drawing.RectangleF rect, System.Drawing.Drawing2D.Matrix transform, System.Drawing.Drawing2D.CombineMode mode, ObjectResolver resolver)
    {
        resolver.Resolve<System.Drawing.Graphics>().SetClip(rect, mode);
    }
}
