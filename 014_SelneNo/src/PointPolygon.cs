/*
 * Polygon shape drawn with a pen in two ways: Render strokes a closed figure on the canvas, while
 * DrawWithPen draws through GDI+. Equality and hashing combine the base renderer's with an
 * element-wise comparison and hash of the point array.
 */
using SelneNo.Extensions;
using Aspose.Rendering;
using PointF = SelneNo.PointF;

internal sealed class PointPolygon : PenRendererBase, IGraphicsRenderer
{
    private PointF[] points;

    public PointF[] Points()
    {
        return points;
    }

    public void Points(PointF[] value)
    {
        points = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // An object of any other runtime type is unequal, even when it shares the base class.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return PointsEqual((PointPolygon)obj);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than XOR, so this is (base hash × 397) XOR the points hash.
        return base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(points);
    }

    public void Render(SelneNo.Graphics graphics)
    {
        // The figure is stroked as a closed path, as the GDI+ path below draws a closed polygon.
        PathFigureRenderer.StrokeFigure(GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(points), true), GetPen(), graphics.GetCanvas());
    }

    public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        // Clip bounds are the inflated path bounds of the points, measured in this renderer's
        // unit.
        return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), points);
    }

    protected override void DrawWithPen(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        graphics.DrawPolygon(pen, PointExtensions.ToGdiPoints(points));
    }

    protected bool PointsEqual(PointPolygon other)
    {
        return base.Equals(other) && ArrayHelper2.ArrayEquals<PointF>(points, other.points);
    }
}
