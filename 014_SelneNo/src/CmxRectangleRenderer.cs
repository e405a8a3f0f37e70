/*
 * Paints a CMX rectangle spec. It derives the bounds from the centre and size, chooses a corner
 * radius and prepares the style. It then draws directly when Angle is zero, or under a pushed
 * rotation about the centre otherwise.
 */
using System.Drawing.Drawing2D;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxRectangleRenderer : CmxVisitor<CmxRectangleSpec>
{
    public CmxRectangleRenderer(CmxRectangleSpec spec)
        : base(spec)
    {
    }
    public override void Paint(VectorRenderer renderer)
    {
        // The spec stores the centre, so CenterX 50 with Width 20 gives a left edge of 40; a
        // Radius of zero or less gives SizeF.Empty.
        var bounds = new RectangleF(
            source.CenterX - source.Width/2,
            source.CenterY - source.Height/2,
            source.Width,
            source.Height);
        var radius = source.Radius > 0 ? new SizeF(source.Radius, source.Radius) : SizeF.Empty;
        renderer.PrepareStyle(bounds);
        if (source.Angle == 0)
        {
            renderer.cztz(bounds, radius);
        }
        else
        {
            var transform = new Transform2D();
            transform.RotateAt((float) AngleConverter.ToDegrees(source.Angle), new System.Drawing.PointF(source.CenterX, source.CenterY),
                MatrixOrder.Append);
            renderer.PushCanvas(transform);
            renderer.cztz(bounds, radius);
            renderer.ApplyStyles();
        }
    }
}
