/*
 * Draws the shape's points as a closed cardinal curve with GDI+, using the given pen, the shape's
 * tension and alternate fill mode.
 */
using SelneNo.Extensions;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ClosedCurvePainter : CurveShape2
{
	protected override void DrawWithPen(SelneNo.RasterImage image, Bitmap bitmap, Graphics graphics, Pen pen)
	{
		graphics.DrawClosedCurve(pen, base.GetPoints().ToGdiPoints(), (float)GetTension(), FillMode.Alternate);
	}
}
