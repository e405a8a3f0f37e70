/*
 * Draws the primitive's control points, converted to GDI points, as a closed cardinal spline using
 * its tension and alternate fill mode.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using SelneNo;
using SelneNo.Extensions;

internal sealed class PolygonDrawer : CurvePrimitive
{
    protected override void __n9cb79ce605120d2debbdab70(RasterImage image, Bitmap bitmap, Graphics graphics, Pen pen)
    {
        graphics.DrawClosedCurve(pen, PointExtensions.ToGdiPoints(GetControlPoints()), GetTension(), FillMode.Alternate);
    }
}
