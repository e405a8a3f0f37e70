/*
 * Implements the state-handler operations on a System.Drawing Graphics, which is fetched from the
 * ValueSink on each call. SaveTransform stores the current matrix in a field that RestoreTransform
 * writes back, so the two must be called in that order. Clip setup combines the sink's regions and
 * matrix before handing on to ffu. The bounds helpers map regions through the current world
 * transform.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class GraphicsStateHandler : StateHandlerBase
{
    protected GraphicsState SavedState;
    protected Matrix SavedTransform;

    public GraphicsStateHandler(IStateChain renderer)
        : base(renderer)
    {
    }

    public override void SaveTransform(ReadContext owner, ValueSink rendering)
    {
        SavedTransform = rendering.d<System.Drawing.Graphics>().Transform;
    }

    public override void RestoreTransform(ReadContext owner, ValueSink rendering)
    {
        rendering.d<System.Drawing.Graphics>().Transform = SavedTransform;
    }

    public override void ApplyClipRegion(ReadContext owner, ValueSink rendering)
    {
        draw(owner, rendering.d<System.Drawing.Graphics>(), rendering);
    }

    private void draw(ReadContext owner, System.Drawing.Graphics graphics, ValueSink render)
    {
        var matrix = graphics.Transform;
        // Clearing the transform first makes the Clip setter take the ldq region as it is, not
        // through the world transform. The matrix is put back right after.
        graphics.ResetTransform();
        graphics.Clip = render.ldq().Clone();
        graphics.Transform = matrix;
        graphics.MultiplyTransform(render.ldw());
        var region = render.ldm().Clone();
        var m = render.ldw();
        m.Invert();
        // Mapping the copied region by the inverse of ldw offsets the ldw multiplication that was
        // just applied to the transform.
        region.Transform(m);
        GraphicsCompat.ClipToRegion(graphics, region);
        region.Dispose();
        ffu.Invoke(owner, render);
    }

    public override System.Drawing.Rectangle GetRegionBounds(Region region, ValueSink render)
    {
        return System.Drawing.Rectangle.Round(region.GetBounds(render.d<System.Drawing.Graphics>()));
    }

    public override void FillRectangle3(Brush brush, System.Drawing.Rectangle rectangle, ValueSink render)
    {
        render.d<System.Drawing.Graphics>().FillRectangle(brush, rectangle);
    }

    public override GraphicsState SaveGraphicsState(ValueSink rendering)
    {
        return rendering.d<System.Drawing.Graphics>().Save();
    }

    public override void DrawBitmap(Bitmap bitmap, System.Drawing.Rectangle destination, System.Drawing.Rectangle source,
        ImageAttributes attributes, ValueSink rendering)
    {
        var g = rendering.d<System.Drawing.Graphics>();
        // These quality settings stay on the Graphics after the draw.
        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        g.DrawImage(bitmap, destination, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel,
            attributes);
    }

    public override void RestoreGraphicsState(GraphicsState state, ValueSink rendering)
    {
        rendering.d<System.Drawing.Graphics>().Restore(state);
    }

    public override Region GetClipRegion(ValueSink render)
    {
        var g = render.d<System.Drawing.Graphics>();
        var region = g.Clip;
        // The Clip getter returns a world-space copy, and applying the transform turns it into
        // device coordinates.
        region.Transform(g.Transform);
        return region;
    }

    public override RectangleF GetRectangleBounds(System.Drawing.Rectangle rectangle, ValueSink rendering)
    {
        return ComputeBounds(rectangle, rendering, rendering.d<System.Drawing.Graphics>());
    }

    protected internal static RectangleF ComputeBounds(System.Drawing.Rectangle rectangle, ValueSink renderer, System.Drawing.Graphics graphics)
    {
        // With a rotated transform, the result is the axis-aligned box around the mapped
        // rectangle.
        var r = new Region(rectangle);
        r.Transform(graphics.Transform);
        return r.GetBounds(graphics);
    }
}
