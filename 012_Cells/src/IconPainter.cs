/*
 * Paints a shape made of a horizontal bar with two equal square-bounded marks, one above and one
 * below, and computes four diamond points for the same figure. Draw sizes the bar height, gap and
 * mark half-size from the adjustment values as parts per 100000 of the smaller side, fills and
 * outlines each part, and restores the saved canvas state at the end. CreateDiamondPoints uses the
 * same default fractions, so its vertical reach matches the stacked figure.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class IconPainter : ShapeBase3
{
	internal override void Draw()
	{
		// The canvas state is saved before anti-aliasing is switched on and restored as the last
		// step, so those settings do not leak to later shapes.
		GraphicsState state = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 1f;
		if (ShapeSettings.bfno() != null)
		{
			if (ShapeSettings.bfno().avsr.Count > 0)
			{
				// For example, a smaller side of 200 with a first adjustment of 23520 gives a bar
				// height of 200 * 23520 / 100000 = 47.04.
				num = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
				// Values missing from the end of the list fall back to the defaults used below.
				num2 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * (ShapeSettings.bfno().avsr.Count > 1 ? Convert.ToSingle(ShapeSettings.bfno().avsr[1]) : 2930f) / 100000f * num4;
				num3 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * (ShapeSettings.bfno().avsr.Count > 2 ? Convert.ToSingle(ShapeSettings.bfno().avsr[2]) : 11760f) / 100000f;
			}
			else
			{
				num = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 23520f / 100000f;
				num2 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 2930f / 100000f;
				num3 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 11760f / 100000f;
			}
		}
		else
		{
			num = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 23520f / 100000f;
			num2 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 2930f / 100000f;
			num3 = Math.Min(ShapeSettings.bfma(), ShapeSettings.bfmb()) * 11760f / 100000f;
		}
		// Each mark is 2 * num3 square. Subtracting num8 (which equals num3) from the horizontal
		// centre centres it.
		float num5 = 2f * num3;
		float num6 = num;
		float num7 = num2;
		float num8 = num3;
		float x = currentX + 0.135f * ShapeSettings.bfmi().Width;
		// The bar starts 13.5% in from the left, spans 73% of the width and is centred vertically.
		float y = currentY + (ShapeSettings.bfmi().Height - num6) / 2f;
		float width = 0.73f * ShapeSettings.bfmi().Width;
		RectangleF rectangleF = new RectangleF(x, y, width, num6);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(rectangleF);
		Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), graphicsPath);
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
		GraphicsCanvas.lpo(brush, rectangleF);
		GraphicsCanvas.lpr(pen, currentX + 0.135f * ShapeSettings.bfmi().Width, currentY + (ShapeSettings.bfmi().Height - num6) / 2f, 0.73f * ShapeSettings.bfmi().Width, num6);
		// The top mark sits at half the space left after the whole stack of bar, two marks and two
		// gaps. With a height of 200, bar 47.04, mark 47.04 and gap 5.86, the stack is 152.84 and
		// the mark starts 23.58 from the top.
		GraphicsCanvas.lpn(brush, currentX + ShapeSettings.bfmi().Width / 2f - num8, currentY + (ShapeSettings.bfmi().Height - (num6 + num5 * 2f + num7 * 2f)) / 2f, num5, num5);
		GraphicsCanvas.lpn(pen, currentX + ShapeSettings.bfmi().Width / 2f - num8, currentY + (ShapeSettings.bfmi().Height - (num6 + num5 * 2f + num7 * 2f)) / 2f, num5, num5);
		// The bottom mark mirrors the top one. It ends the same 23.58 margin above the bottom
		// edge.
		GraphicsCanvas.lpn(brush, currentX + ShapeSettings.bfmi().Width / 2f - num8, currentY + ShapeSettings.bfmi().Height - num5 - (ShapeSettings.bfmi().Height - (num6 + num5 * 2f + num7 * 2f)) / 2f, num5, num5);
		GraphicsCanvas.lpn(pen, currentX + ShapeSettings.bfmi().Width / 2f - num8, currentY + ShapeSettings.bfmi().Height - num5 - (ShapeSettings.bfmi().Height - (num6 + num5 * 2f + num7 * 2f)) / 2f, num5, num5);
		base.DrawText(rectangleF);
		brush.Dispose();
		graphicsPath.Dispose();
		GraphicsCanvas.lpn(state);
	}

	internal static PointF[] CreateDiamondPoints(RectangleF bounds, CopyableItem adjustments)
	{
		float x = bounds.X;
		float num = bounds.Y;
		float num2 = bounds.X + bounds.Width;
		float x2 = bounds.Y;
		float height = bounds.Height;
		float num3 = x + bounds.Width / 2f;
		float num4 = num + bounds.Height / 2f;
		float num5 = Math.Min(bounds.Width, bounds.Height);
		float num6 = num5 * 0.2352f;
		float num7 = num5 * 0.0293f;
		float num8 = num5 * 0.1176f;
		// Values missing from the end of the list keep these defaults, as in Draw.
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
		{
			num6 = num5 * (float)adjustments.GetOrCreateItems()[0].argg();
			num7 = adjustments.GetOrCreateItems().Count > 1 ? num5 * (float)adjustments.GetOrCreateItems()[1].argg() : num7;
			num8 = adjustments.GetOrCreateItems().Count > 2 ? num5 * (float)adjustments.GetOrCreateItems()[2].argg() : num8;
		}
		// The same 13.5% horizontal inset as the bar in Draw, so the left and right points meet
		// the bar's ends.
		float num9 = bounds.Width * 0.135f;
		float num10 = 2f * num8;
		float num11 = num6;
		float num12 = num7;
		// The points run right, bottom, left, top. Top and bottom lie half the full stack height
		// from the centre, matching the outer edges of the marks.
		return new PointF[]
		{
			new PointF(num2 - num9, x2 + height / 2f),
			new PointF(num3, num4 + (num11 + num10 * 2f + num12 * 2f) / 2f),
			new PointF(x + num9, x2 + height / 2f),
			new PointF(num3, num4 - (num11 + num10 * 2f + num12 * 2f) / 2f)
		};
	}
}
