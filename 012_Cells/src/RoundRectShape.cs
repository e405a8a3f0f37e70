/*
 * Draws a brace-shaped outline inside the box at (birf, birg) whose size comes from Shape.rlu(): a
 * vertical line at the box center, a quarter arc at each end and two quarter arcs meeting at a tip
 * at splitOffset. Shape adjustments give the arc height and the tip position in units of
 * height/21600, falling back to height/10 and height/2. rki values 1 and 2 put the ends at the
 * left edge and the tip at the right edge; 3 and 4 mirror this, and other values draw nothing. The
 * graphics state is saved first and restored after base.RenderContent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A frame shape rendering class.
/// </summary>
internal sealed class RoundRectShape : ShapeBase2
{
	internal override void RenderBorders()
	{
		float width;
		float arcHeight;
		var         x    = birf;
		var         y = birg;
		float splitOffset;
		float height;

		var         bounds = Shape.rlu();
		width = bounds.Width;

		bounds = Shape.rlu();
		height = bounds.Height;

		GraphicsState graphicsState =
			bird.lpx();
		bird.lpn(SmoothingMode.AntiAlias, true);
		RectangleF rect = new RectangleF(x, y, width, height);
		Brush  fillBrush     =
			CanvasPainter.CreateFillBrushForRect(Shape.rlv(), rect);
		OutlinePen pen = CanvasPainter.CreateOutlinePen(Shape.rlw());
		arcHeight = 0f;
		splitOffset = 0f;
		// With two adjustments the first sets the arc height and the second the tip offset; for
		// height 120, a value of 1800 gives 120*1800/21600 = 10.
		if (Shape.rkv.amgj.Count == 2)
		{
			arcHeight     = height * Convert.ToSingle(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm()) / 21600f;
			splitOffset     = height * Convert.ToSingle(((ShapeAdjustment) Shape.rkv.amgj[1]).aygm()) / 21600f;
		}
		else if (Shape.rkv.amgj.Count == 1)
		{
			// With one adjustment its id picks what it sets: 327 the arc height, 328 the tip
			// offset, and the other value keeps its default.
			if (((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 327)
				arcHeight = height * Convert.ToSingle(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm()) / 21600f;
			else
				arcHeight = height / 10f;
			if (((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 328)
				splitOffset = height * Convert.ToSingle(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm()) / 21600f;
			else
				splitOffset = 3f * height / 6f;
		}
		else
		{
			arcHeight = height / 10f;
			splitOffset = 3f * height / 6f;
		}
		// Negative adjustments are turned positive so arcs keep their direction.
		arcHeight = Math.Abs(arcHeight);
		splitOffset = Math.Abs(splitOffset);

		int rki = Shape.rki;
		if (rki == 1 || rki == 2)
		{
			// The fill is a closed path through the same arcs and lines as the outline; it is
			// skipped when the fill's arwz() is true or when width or arc height is not positive.
			if (!Shape.rlv().arwz() && width > 0f && arcHeight > 0f)
			{
				var         graphicsPath =
					new GraphicsPath();
				// The top arc starts at (x, y) and ends on the center line at (x + width/2, y +
				// arcHeight); the tip arcs meet at (x + width, y + splitOffset).
				graphicsPath.AddArc(x - width / 2f, y, width, 2f * arcHeight, 270f, 90f);
				graphicsPath.AddLine(x + width / 2f, y + arcHeight, x + width / 2f, y + splitOffset - arcHeight);
				graphicsPath.AddArc(x + width / 2f, y + splitOffset - 2f * arcHeight, width, 2f * arcHeight, 180f, -90f);
				graphicsPath.AddArc(x + width / 2f, y + splitOffset, width, 2f * arcHeight, 270f, -90f);
				graphicsPath.AddLine(x + width / 2f, y + splitOffset + arcHeight, x + width / 2f,
				                     y + height - arcHeight);
				graphicsPath.AddArc(x - width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight, 0f, 90f);
				graphicsPath.CloseFigure();
				bird.lpn(fillBrush, graphicsPath);
				graphicsPath.Dispose();
			}
			// The outline is drawn as four separate arcs and two lines instead of the path, and is
			// skipped when the pen's nzn() is true.
			if (!Shape.rlw().nzn() && width > 0f && arcHeight > 0f)
			{
				bird.lpn(pen, x - width / 2f, y, width, 2f * arcHeight, 270f, 90f);
				bird.lpn(pen, x + width / 2f, y + splitOffset - 2f * arcHeight, width, 2f * arcHeight, 180f, -90f);
				bird.lpn(pen, x + width / 2f, y + splitOffset, width, 2f * arcHeight, 270f, -90f);
				bird.lpn(pen, x - width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight, 0f, 90f);
				bird.lpo(pen, x + width / 2f, y + arcHeight, x + width / 2f, y + splitOffset - arcHeight);
				bird.lpo(pen, x + width / 2f, y + splitOffset + arcHeight, x + width / 2f, y + height - arcHeight);
			}
		}
		else if (rki == 3 || rki == 4)
		{
			if (!Shape.rlv().arwz() && width > 0f && arcHeight > 0f)
			{
				var         graphicsPath2 =
					new GraphicsPath();
				// Mirrored geometry: the ends lie at x + width and the tip at (x, y +
				// splitOffset).
				graphicsPath2.AddArc(x + width / 2f, y, width, 2f * arcHeight, 270f, -90f);
				graphicsPath2.AddLine(x + width / 2f, y + arcHeight, x + width / 2f, y + splitOffset - arcHeight);
				graphicsPath2.AddArc(x - width / 2f, y + splitOffset - 2f * arcHeight, width, 2f * arcHeight, 0f, 90f);
				graphicsPath2.AddArc(x - width / 2f, y + splitOffset, width, 2f * arcHeight, 270f, 90f);
				graphicsPath2.AddLine(x + width / 2f, y + splitOffset + arcHeight, x + width / 2f, y + height - arcHeight);
				graphicsPath2.AddArc(x + width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight, 180f, -90f);
				graphicsPath2.CloseFigure();
				bird.lpn(fillBrush, graphicsPath2);
				graphicsPath2.Dispose();
			}
			if (!Shape.rlw().nzn() && width > 0f && arcHeight > 0f)
			{
				bird.lpn(pen, x + width / 2f, y, width, 2f * arcHeight, 270f, -90f);
				bird.lpn(pen, x - width / 2f, y + splitOffset - 2f * arcHeight, width, 2f * arcHeight, 0f, 90f);
				bird.lpn(pen, x - width / 2f, y + splitOffset, width, 2f * arcHeight, 270f, 90f);
				bird.lpn(pen, x + width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight, 180f, -90f);
				bird.lpo(pen, x + width / 2f, y + arcHeight, x + width / 2f, y + splitOffset - arcHeight);
				bird.lpo(pen, x + width / 2f, y + splitOffset + arcHeight, x + width / 2f, y + height - arcHeight);
			}
		}
		// Content is drawn before the saved state is restored, so it still uses anti-aliasing.
		base.RenderContent();
		bird.lpn(graphicsState);
	}
}
