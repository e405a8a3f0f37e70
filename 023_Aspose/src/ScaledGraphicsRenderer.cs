/*
 * Renders metafile records onto a GDI+ Graphics host taken from the render state. When the state
 * uses display units, each record is drawn with the host transform temporarily scaled by the
 * header's DPI divided by 96. The state's clip is applied first, and the original transform is
 * restored afterwards. Images go straight to a compatibility draw call, nested metafiles go
 * through a bitmap converter, and clip requests replace the host clip with the given rectangle and
 * mode.
 */
using System.Drawing.Imaging;

using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ScaledGraphicsRenderer : MetafileRenderer2
{
    public ScaledGraphicsRenderer(RecordSource source) : base(source)
    {
    }

    public override void RenderRecord(DirectoryEntry entry, RenderState2 state)
    {
        Graphics graphics = state.GetHost<Graphics>();
        Matrix originalTransform = graphics.Transform;

        // This is integer division, so 192 DPI gives 2 but 144 DPI gives 1, which means no scaling
        // happens below 192 DPI.
        int scale = entry.GetOwner().GetHeader().GetDpi() / 96;
        if (state.GetUnitType() == PageUnit2.UnitTypeDisplay && scale > 1)
        {
            Matrix scaledTransform = graphics.Transform;
            using (Matrix scaleMatrix = new Matrix((float)scale, 0.0f, 0.0f, (float)scale, 0.0f, 0.0f))
            {
                // Append places the scale after the existing transform, so it acts on already
                // transformed coordinates.
                scaledTransform.Multiply(scaleMatrix, MatrixOrder.Append);
            }
            graphics.Transform = scaledTransform;
            scaledTransform.Dispose();
        }

        try
        {
            state.Dirty = GraphicsCompat.ApplyClipWithMatrix(graphics, state.GetTargetRegion(), state.GetCombinedMatrix(), state.Dirty);
            Region baseRegion = state.GetBaseRegion().Clone();
            // The base region is mapped through the inverse of the combined matrix before it is
            // used as the clip.
            Matrix inverse = state.GetCombinedMatrix();
            inverse.Invert();
            baseRegion.Transform(inverse);
            GraphicsCompat.ClipToRegion(graphics, baseRegion);
            baseRegion.Dispose();

            Callback(entry, state);
        }
        finally
        {
            graphics.Transform = originalTransform;
            originalTransform.Dispose();
        }
    }

    public override void RenderImage(Image image, PointF[] points, RectangleF sourceRect, GraphicsUnit unit, ImageAttributes attributes, RenderState2 state)
    {
        GraphicsCompat.DrawImageCompat(image, points, sourceRect, unit, attributes, state.GetHost<Graphics>());
    }


    public override void RenderMetafile(ImageFile image, PointF[] points, Matrix matrix, RectangleF bounds, RenderState2 state)
    {
        BitmapConverter converter = BitmapConverter.Create(image);
        converter.SetBitmap(state.GetBitmap());
        converter.Render(state.GetHost<Graphics>(), matrix);
    }

    public override void ClipRegion(RectangleF rect, Matrix matrix, CombineMode mode, RenderState2 state)
    {
        state.GetHost<Graphics>().SetClip(rect, mode);
    }
}
