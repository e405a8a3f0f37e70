/*
 * Draws a stacked-panel icon inside the RenderContext.rlu() bounds. Render derives the margins rx
 * (7.4% of the width) and ry (9.2% of the height), then builds three figures: a front panel whose
 * bottom edge is a Bezier wave, and two L-shaped strips stepped up and to the right behind it. All
 * three are filled unless rlv().arwz() holds, then outlined unless rlw().nzn() holds. SetBounds
 * reuses rx and ry, so it reflects the margins from the last Render and uses zero before the first
 * one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class TabHeaderPainter : ShapeBase2
{
	private float rx;

	private float ry;

	internal override void Render()
	{
		RectangleF rect = RenderContext.rlu();
		rx = 0.074f * rect.Width;
		rect = RenderContext.rlu();
		ry = 0.092f * rect.Height;
		// The GraphicsState is taken from lpx before antialiasing is switched on and is handed
		// back to lpn as the last step, after base.pdx.
		GraphicsState graphicsState = Canvas3.lpx();
		Canvas3.lpn(SmoothingMode.AntiAlias, true);
		float x = birj;
		float y = birk + 2f * ry;
		rect = RenderContext.rlu();
		float width = rect.Width - 2f * rx;
		rect = RenderContext.rlu();
		// The front panel starts 2*ry below the top and is 2*rx narrower than the bounds. For
		// bounds of 100 by 50, rx is 7.4, ry is 4.6, and the panel is 92.6 by 40.8.
		RectangleF r = new RectangleF(x, y, width, rect.Height - 2f * ry);
		OutlinePen outlinePen = CanvasPainter.CreateOutlinePen(RenderContext.rlw());
		GraphicsPath graphicsPath = new GraphicsPath();
		// The brush is built against a path of the whole rlu() rectangle rather than against any
		// single figure, so every figure shares one brush.
		graphicsPath.AddRectangle(RenderContext.rlu());
		Brush fillBrush = CanvasPainter.CreateFillBrush(RenderContext.rlv(), graphicsPath);
		if (!RenderContext.rlv().arwz())
		{
			GraphicsPath graphicsPath2 = new GraphicsPath();
			// The right edge ends at 0.8 of the panel height and the left edge at 0.93, and the
			// Bezier controls at 0.8 and 1.13 of the height under the middle give the bottom its
			// wave. With a height of 40.8, the edges end 32.64 and 37.944 below the top.
			PointF[] array = new PointF[4]
			{
				new PointF(r.X, r.Y),
				new PointF(r.X + r.Width, r.Y),
				new PointF(r.X + r.Width, r.Y + 0.8f * r.Height),
				new PointF(r.X, r.Y + 0.93f * r.Height)
			};
			PointF pt = new PointF(r.X + r.Width / 2f, r.Y + r.Height * 1.13f);
			PointF pt2 = new PointF(r.X + r.Width / 2f, r.Y + 0.8f * r.Height);
			graphicsPath2.AddLine(array[0], array[1]);
			graphicsPath2.AddLine(array[1], array[2]);
			graphicsPath2.AddBezier(array[2], pt2, pt, array[3]);
			graphicsPath2.AddLine(array[3], array[0]);
			graphicsPath2.CloseFigure();
			Canvas3.lpn(fillBrush, graphicsPath2);
			graphicsPath2.Dispose();
			GraphicsPath graphicsPath3 = new GraphicsPath();
			// The middle strip runs along the top, from ry to 2*ry, and then down the right side
			// to 0.66 of rlp(), between rlo() - 2*rx and rlo() - rx.
			PointF[] points = new PointF[6]
			{
				new PointF(birj + rx, birk + 2f * ry),
				new PointF(birj + rx, birk + ry),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - 2f * rx, birk + ry + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - 2f * rx, birk + 2f * ry)
			};
			graphicsPath3.AddPolygon(points);
			Canvas3.lpn(fillBrush, graphicsPath3);
			graphicsPath3.Dispose();
			GraphicsPath graphicsPath4 = new GraphicsPath();
			// The back strip repeats that L shape one more step out, from the top edge and out to
			// rlo().
			PointF[] points2 = new PointF[6]
			{
				new PointF(birj + 2f * rx, birk + ry),
				new PointF(birj + 2f * rx, birk),
				new PointF(birj + RenderContext.rlo(), birk),
				new PointF(birj + RenderContext.rlo(), birk + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - rx, birk + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry)
			};
			graphicsPath4.AddPolygon(points2);
			Canvas3.lpn(fillBrush, graphicsPath4);
			graphicsPath4.Dispose();
		}
		fillBrush?.Dispose();
		graphicsPath.Dispose();
		if (!RenderContext.rlw().nzn())
		{
			// The outline pass repeats the same three figures with the pen, so any change to the
			// fill geometry must be made here as well.
			GraphicsPath graphicsPath5 = new GraphicsPath();
			PointF[] array2 = new PointF[4]
			{
				new PointF(r.X, r.Y),
				new PointF(r.X + r.Width, r.Y),
				new PointF(r.X + r.Width, r.Y + 0.8f * r.Height),
				new PointF(r.X, r.Y + 0.93f * r.Height)
			};
			PointF pt3 = new PointF(r.X + r.Width / 2f, r.Y + r.Height * 1.13f);
			PointF pt4 = new PointF(r.X + r.Width / 2f, r.Y + 0.8f * r.Height);
			graphicsPath5.AddLine(array2[0], array2[1]);
			graphicsPath5.AddLine(array2[1], array2[2]);
			graphicsPath5.AddBezier(array2[2], pt4, pt3, array2[3]);
			graphicsPath5.AddLine(array2[3], array2[0]);
			graphicsPath5.CloseFigure();
			Canvas3.lpn(outlinePen, graphicsPath5);
			graphicsPath5.Dispose();
			GraphicsPath graphicsPath6 = new GraphicsPath();
			PointF[] points3 = new PointF[6]
			{
				new PointF(birj + rx, birk + 2f * ry),
				new PointF(birj + rx, birk + ry),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - 2f * rx, birk + ry + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - 2f * rx, birk + 2f * ry)
			};
			graphicsPath6.AddPolygon(points3);
			Canvas3.lpn(outlinePen, graphicsPath6);
			graphicsPath6.Dispose();
			GraphicsPath graphicsPath7 = new GraphicsPath();
			PointF[] points4 = new PointF[6]
			{
				new PointF(birj + 2f * rx, birk + ry),
				new PointF(birj + 2f * rx, birk),
				new PointF(birj + RenderContext.rlo(), birk),
				new PointF(birj + RenderContext.rlo(), birk + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - rx, birk + 0.66f * RenderContext.rlp()),
				new PointF(birj + RenderContext.rlo() - rx, birk + ry)
			};
			graphicsPath7.AddPolygon(points4);
			Canvas3.lpn(outlinePen, graphicsPath7);
			graphicsPath7.Dispose();
		}
		base.pdx();
		Canvas3.lpn(graphicsState);
	}

	internal override void SetBounds(RectangleF r)
	{
		r = AdjustBounds(r);
		base.SetBounds(r);
	}

	private RectangleF AdjustBounds(RectangleF r)
	{
		// Shrinks the bounds to the front panel's size. For 100 by 50 with rx = 7.4 and ry = 4.6,
		// y moves down by 9.2, the width becomes 85.2 and the height becomes 35.8.
		return new RectangleF(r.X, r.Y + 2f * ry, r.Width - 2f * rx, r.Height * 0.9f - 2f * ry);
	}
}
