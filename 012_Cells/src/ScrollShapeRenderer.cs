/*
 * Draws a shape as an h/3-high top band over a body with straight sides and half-arc ends,
 * outlines it, and confines content to the middle of the bounds.
 */
using Aspose.Cells.GridDesktop;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ScrollShapeRenderer : ShapeBase2
{
	internal override void RenderBorders()
	{
		float num = StartX;
		float num2 = birk;
		float width = Shape.rlu().Width;
		float num3 = Shape.rlu().Height;
		RectangleF bounds = new RectangleF(num, num2, width, num3);
		// The graphics state is saved before anti-aliasing is switched on and restored at the end,
		// so the change stays local.
		GraphicsState graphicsState = bird.lpx();
		bird.lpn(SmoothingMode.AntiAlias, true);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(bounds);
		Brush brush = CanvasPainter.CreateFillBrush(Shape.rlv(), graphicsPath);
		OutlinePen pen = CanvasPainter.CreateOutlinePen(Shape.rlw());
		// Filling is skipped when the fill's arwz() is true, outlining when the line's nzn() is
		// true.
		if (!Shape.rlv().arwz())
		{
			bird.lpn(brush, num, num2, width, num3 / 3f);
			// The body runs along the lower half of the top arc box, down the left side, along the
			// lower half of the bottom arc box and up the right side; for height 60 the sides span
			// y+10 to y+50.
			GraphicsPath graphicsPath2 = new GraphicsPath();
			graphicsPath2.AddArc(num, num2, width, num3 / 3f, 0f, 180f);
			graphicsPath2.AddLine(num, num2 + num3 / 6f, num, num2 + 5f * num3 / 6f);
			graphicsPath2.AddArc(num, num2 + 2f * num3 / 3f, width, num3 / 3f, 180f, -180f);
			graphicsPath2.AddLine(num + width, num2 + 5f * num3 / 6f, num + width, num2 + num3 / 6f);
			graphicsPath2.CloseFigure();
			bird.lpn(brush, graphicsPath2);
			graphicsPath2.Dispose();
		}
		if (!Shape.rlw().nzn())
		{
			bird.lpn(pen, num, num2, width, num3 / 3f);
			bird.lpn(pen, num, num2, width, num3 / 3f, 0f, 180f);
			bird.lpo(pen, num, num2 + num3 / 6f, num, num2 + 5f * num3 / 6f);
			bird.lpn(pen, num, num2 + 2f * num3 / 3f, width, num3 / 3f, 180f, -180f);
			bird.lpo(pen, num + width, num2 + 5f * num3 / 6f, num + width, num2 + num3 / 6f);
		}
		base.RenderContent();
		if (brush != null)
		{
			brush.Dispose();
		}
		graphicsPath.Dispose();
		bird.lpn(graphicsState);
	}

	internal override void DrawContent(RectangleF rect)
	{
		rect = GetContentRect(rect);
		base.DrawContent(rect);
	}

	/// <summary>
	/// Content starts one third down and takes half the height; e.g. y 0 and height 60 give y 20
	/// and height 30.
	/// </summary>
	private RectangleF GetContentRect(RectangleF rect)
	{
		float x = rect.X;
		float y = rect.Y + 2f * rect.Height / 6f;
		return new RectangleF(x, y, rect.Width, rect.Height * 3f / 6f);
	}
}
