/*
 * Draws a curly-brace-shaped outline and then its text. Draw takes the curl radius num3 and the
 * tip offset num4 from the shape's adjustments. It fills a closed path unless the handler's xgr()
 * is true, and it strokes the arcs and lines and recomputes textBounds unless the outline's bcjx()
 * is true. Nesting values 1–2 and 3–4 mirror each other. A GraphicsState taken from lpx at the
 * start is passed back to lpn at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BracketRenderer : ShapeBase3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RectangleF textBounds;

	internal BracketRenderer(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		// Until a stroked Draw narrows it, the text area is the shape's full size placed at the
		// given origin.
		textBounds = new RectangleF(x, y, rectangleF.Width, rectangleF.Height);
	}

	internal override void Draw()
	{
		float gap;
		float num = originX;
		RectangleF rectangleF = ShapeSettings.GetBounds();
		float width = rectangleF.Width;
		rectangleF = ShapeSettings.GetBounds();
		float height = rectangleF.Height;
		float num2 = Math.Min(width, height);
		GraphicsState gState = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		RectangleF rect = new RectangleF(originX, originY, width, height);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(rect);
		Brush pen = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), graphicsPath);
		OutlinePen pen2 = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
		float num3 = 0f;
		float num4 = 0f;
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().avsr.Count > 1)
		{
			// Adjustment 0 scales the shorter side into the curl radius, and adjustment 1 scales
			// the height into the tip's offset from the top; a 20-unit short side with value 12000
			// gives num3 of about 2, and height 100 with value 50000 gives num4 of 50.
			num3 = num2 * Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 120000.01f;
			if (num3 == 0f)
			{
				// A zero radius becomes 0.1, so the arc rectangles, which are 2 * num3 tall, keep
				// a nonzero height.
				num3 = 0.1f;
			}
			num4 = height * Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f;
			if (Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) < 100000f && num3 > num4)
			{
				float num5 = num3;
				num3 = num4;
				num4 = num5;
			}
		}
		else
		{
			// With fewer than two adjustment values, the radius is a twelfth of the shorter side
			// and the tip sits at half the height.
			num3 = num2 / 12f;
			num4 = 3f * height / 6f;
		}
		// The radius is capped at half of the shorter span above or below the tip, so the two
		// quarter arcs on that span fit in it; height 100 and num4 30 give a gap of 15, which cuts
		// a radius of 20 to 15.
		gap = Math.Min(num4, height - num4) / 2f;
		if (gap < num3)
		{
			num3 = gap;
		}
		// For 1 and 2 the tip lies at the left edge x = num and the ends at the right edge; 3 and
		// 4 swap the sides. Any other value draws only the text.
		switch (ShapeSettings.nesting)
		{
		case 1:
		case 2:
			if (!ShapeSettings.GetHandler().xgr())
			{
				GraphicsPath graphicsPath2 = new GraphicsPath();
				// The path runs through the top curl, the upper stem at the horizontal center, the
				// two middle curls meeting at the tip, the lower stem and the bottom curl; the top
				// and bottom are inset by half of the outline's bckf().
				graphicsPath2.AddArc(num + (width / 2f), originY + ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, -90f);
				graphicsPath2.AddLine(num + (width / 2f), num3 + originY, num + (width / 2f), num4 - num3 + originY);
				graphicsPath2.AddArc(num - (width / 2f), originY + num4 - 2f * num3, width, 2f * num3, 0f, 90f);
				graphicsPath2.AddArc(num - (width / 2f), originY + num4, width, 2f * num3, 270f, 90f);
				graphicsPath2.AddLine(num + (width / 2f), num3 + num4 + originY, num + (width / 2f), originY + height - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				graphicsPath2.AddArc(num + (width / 2f), originY + height - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 180f, -90f);
				graphicsPath2.CloseFigure();
				GraphicsCanvas.lpn(pen, graphicsPath2);
				graphicsPath2.Dispose();
			}
			if (!ShapeSettings.GetOutline().bcjx())
			{
				GraphicsCanvas.lpn(pen2, num + (width / 2f), originY + ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, -90f);
				GraphicsCanvas.lpn(pen2, num - (width / 2f), originY + num4 - 2f * num3, width, 2f * num3, 0f, 90f);
				GraphicsCanvas.lpn(pen2, num - (width / 2f), originY + num4, width, 2f * num3, 270f, 90f);
				GraphicsCanvas.lpn(pen2, num + (width / 2f), originY + height - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 180f, -90f);
				GraphicsCanvas.lpo(pen2, num + (width / 2f), originY + num3, num + (width / 2f), originY + num4 - num3);
				GraphicsCanvas.lpo(pen2, num + (width / 2f), originY + num4 + num3, num + (width / 2f), originY + height - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				float num6 = width / 2f;
				float num7 = num3;
				float num8 = 3f * num3 / 4f;
				// num9 is the half-width of an ellipse with semi-axes width/2 and num3, taken at
				// 3*num3/4 from its center, which is width/2 * sqrt(7/16), about 0.66 * width/2; a
				// width of 20 gives about 6.6.
				float num9 = (float)(Math.Sqrt(num7 * num7 - num8 * num8) * num6 / num7);
				// The text strip lies against the right edge, num3/2 shorter than the shape and
				// starting num3/4 below the inset top.
				textBounds = new RectangleF(num + width - num9, originY + (ShapeSettings.GetOutline().bckf() / 2f) + num3 / 4f, num9, height - (num3 / 2f));
			}
			break;
		case 3:
		case 4:
			if (!ShapeSettings.GetHandler().xgr())
			{
				GraphicsPath graphicsPath3 = new GraphicsPath();
				graphicsPath3.AddArc(num - (width / 2f), originY + ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, 90f);
				graphicsPath3.AddLine(num + (width / 2f), num3 + originY, num + (width / 2f), originY + num4 - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				graphicsPath3.AddArc(num + (width / 2f), originY + num4 - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 180f, -90f);
				graphicsPath3.AddArc(num + (width / 2f), originY + num4 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, -90f);
				graphicsPath3.AddLine(num + (width / 2f), originY + num3 + num4 - ShapeSettings.GetOutline().bckf() / 2f, num + (width / 2f), originY + height - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				graphicsPath3.AddArc(num - (width / 2f), originY + height - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 0f, 90f);
				graphicsPath3.CloseFigure();
				GraphicsCanvas.lpn(pen, graphicsPath3);
				graphicsPath3.Dispose();
			}
			if (!ShapeSettings.GetOutline().bcjx())
			{
				GraphicsCanvas.lpn(pen2, num - (width / 2f), originY + ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, 90f);
				GraphicsCanvas.lpo(pen2, num + (width / 2f), originY + num3 + (ShapeSettings.GetOutline().bckf() / 2f), num + (width / 2f), originY + num4 - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				GraphicsCanvas.lpn(pen2, num + (width / 2f), originY + num4 - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 180f, -90f);
				GraphicsCanvas.lpn(pen2, num + (width / 2f), originY + num4 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 270f, -90f);
				GraphicsCanvas.lpo(pen2, num + (width / 2f), originY + num4 + num3 - ShapeSettings.GetOutline().bckf() / 2f, num + (width / 2f), originY + height - num3 - ShapeSettings.GetOutline().bckf() / 2f);
				GraphicsCanvas.lpn(pen2, num - (width / 2f), originY + height - 2f * num3 - ShapeSettings.GetOutline().bckf() / 2f, width, 2f * num3, 0f, 90f);
				float num10 = width / 2f;
				float num11 = num3;
				float num12 = 3f * num3 / 4f;
				float num13 = (float)(Math.Sqrt(num11 * num11 - num12 * num12) * num10 / num11);
				// The mirrored case places the same-width strip against the left edge instead.
				textBounds = new RectangleF(num, originY + (ShapeSettings.GetOutline().bckf() / 2f) + num3 / 4f, num13, height - (num3 / 2f));
			}
			break;
		}
		// Text is drawn before gState goes back to lpn and before the brush and bounding path are
		// disposed.
		DrawContent();
		GraphicsCanvas.lpn(gState);
		pen.Dispose();
		graphicsPath.Dispose();
	}

	internal override void DrawContent()
	{
		// Uses whatever textBounds the last Draw left, or the constructor's full-size rectangle if
		// no stroke was drawn.
		base.DrawText(textBounds);
	}
}
