/*
 * Paints a rightward block arrow whose left end is two thin bars set apart from the arrow body. It
 * reads the shape's size and adjustment values and derives where the arrowhead starts and how
 * thick the shaft is. It then builds two rectangles and a seven-point polygon, fills and outlines
 * them with a brush and pen from CanvasPainter, disposes the GDI+ objects, and finally calls the
 * base RenderContent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BarPainter2 : ShapeBase2
{
	internal override void RenderBorders()
	{
		float a = this.StartX;
		float num = this.StartY;
		float num2 = this.Shape.GetWidth();
		float num3 = this.Shape.GetHeight();
		float rehMarkheightheight = 0f;
		float rehMarkwidthwidth = 0f;
		// The full bounding rectangle path only gives CreateFillBrush the area the brush spans; it
		// is never drawn itself.
		RectangleF rectangleF = new RectangleF(a, num, num2, num3);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(rectangleF);
		Brush brush = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), graphicsPath);
		OutlinePen pen = CanvasPainter.CreateOutlinePen(this.Shape.GetLine());
		if (this.Shape.Geometry.Adjustments.Count == 2)
		{
			// Adjustments are in units of 21600: num4 ends up as width × adj0 / 21600, the x where
			// the head starts, and num5 as height × adj1 / 21600, the shaft's inset from top and
			// bottom; width 100 with adj0 16200 gives num4 75, height 40 with adj1 5400 gives num5
			// 10 and shaft height 20.
			rehMarkwidthwidth = num2 - num2 * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
			rehMarkheightheight = num3 - 2f * (num3 * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f);
		}
		else if (this.Shape.Geometry.Adjustments.Count == 1)
		{
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue() == 327)
			{
				rehMarkheightheight = num3 - 2f * (num3 * 0.27027777f);
				rehMarkwidthwidth = num2 - num2 * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
			}
			else
			{
				rehMarkheightheight = num2 - num2 * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				rehMarkwidthwidth = num2 - num2 * 0.7558333f;
			}
		}
		else
		{
			// Without adjustments the head starts at about 75.6% of the width and the shaft is
			// inset about 27% of the height on each side.
			rehMarkwidthwidth = num2 - num2 * 0.7558333f;
			rehMarkheightheight = num3 - 2f * (num3 * 0.27027777f);
		}
		float num4 = num2 - rehMarkwidthwidth;
		float num5 = (num3 - rehMarkheightheight) / 2f;
		float num6 = num3 - 2f * num5;
		float rehMarkwidthOneSecondwidth = num2;
		// Bar widths and positions are fixed fractions of the full width: the first bar covers 0
		// to 3.3%, the second 6.4% to 12.5%, and the polygon's shaft begins at 15.8%.
		float num7 = 0.03333f * rehMarkwidthOneSecondwidth;
		float num8 = 0.06065f * rehMarkwidthOneSecondwidth;
		RectangleF left2ndPartRec = new RectangleF(a, num + num5, num7, num6);
		RectangleF left3rdPartRec = new RectangleF(a + 0.06444f * rehMarkwidthOneSecondwidth, num + num5, num8, num6);
		PointF[] array = new PointF[7];
		GraphicsPath graphicsPath2 = new GraphicsPath();
		array[0] = new PointF(a + 0.15777f * rehMarkwidthOneSecondwidth, num + num5);
		array[1] = new PointF(a + num4, num + num5);
		array[2] = new PointF(a + num4, num);
		array[3] = new PointF(a + num2, num + num3 / 2f);
		array[4] = new PointF(a + num4, num + num3);
		array[5] = new PointF(a + num4, num + num3 - num5);
		array[6] = new PointF(a + 0.15777f * rehMarkwidthOneSecondwidth, num + num3 - num5);
		graphicsPath2.AddPolygon(array);
		// Fill and outline are checked separately, so a shape with no fill still gets its outline
		// drawn, and the reverse.
		if (!this.Shape.GetFill().IsNone())
		{
			this.Canvas.FillRectangle(brush, left2ndPartRec);
			this.Canvas.FillRectangle(brush, left3rdPartRec);
			this.Canvas.FillPath(brush, graphicsPath2);
		}
		if (!this.Shape.GetLine().IsNone())
		{
			this.Canvas.DrawRectangle(pen, a, num + num5, num7, num6);
			this.Canvas.DrawRectangle(pen, a + 0.06444f * rehMarkwidthOneSecondwidth, num + num5, num8, num6);
			this.Canvas.DrawPath(pen, graphicsPath2);
		}
		graphicsPath.Dispose();
		graphicsPath2.Dispose();
		if (brush != null)
		{
			brush.Dispose();
		}
		pen.Dispose();
		base.RenderContent();
	}
}
