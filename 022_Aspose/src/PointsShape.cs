/*
 * Holds a set of polygon vertices and draws them as a closed outline with the supplied pen, using
 * GDI+ Graphics.
 */
using System.Drawing;
using Aspose.PSD.Extensions;

internal sealed class PointsShape : PenRenderer
{
    private Aspose.PSD.PointF[] _points;

    public PointsShape()
    {
    }

    public Aspose.PSD.PointF[] GetPoints()
    {
        return _points;
    }

    public void SetPoints(Aspose.PSD.PointF[] value)
    {
        _points = value;
    }

    protected override void DrawWithPen(Aspose.PSD.RasterImage bitmap, Bitmap rasterBitmap, Graphics graphics,
        Pen pen)
    {
        // The points must be set before drawing, because they are converted to GDI points here.
        graphics.DrawPolygon(pen, this._points.ToGdiPoints());
    }
}
