/*
 * Builds an arrow-callout outline as one 11-point polygon: a rectangular text body with a narrower
 * shaft and a triangular head running out of it. CreatePath reads the size, the adjustment values
 * and the direction from bssi. As a side effect it stores the body rectangle in textBounds.
 * DrawContent draws text into that field, so text is confined to the body only after CreatePath
 * has run. ComputeDiamond is an unrelated static helper that returns four diamond points inside
 * given bounds.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CalloutShape7 : ShapeBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GraphicsPath path;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF textBounds;

	internal CalloutShape7(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		// Until CreatePath runs, text is laid out over the whole shape size at the given position.
		textBounds = new RectangleF(x, y, rectangleF.Width, rectangleF.Height);
	}

	/// <summary>
	/// The bounds argument is not read: the position comes from currentX/currentY and the size from
	/// bssi.GetBounds().
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float left = currentX;
		float top = currentY;
		float width = bssi.GetBounds().Width;
		float height = bssi.GetBounds().Height;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		// Three of the four adjustments scale against the shorter side, so the shaft and head keep
		// their proportions on long, thin shapes.
		float num9 = Math.Min(width, height);
		if (bssi.GetAdjustments() != null)
		{
			// Four or more adjustment values are needed; with fewer, or with none, every value
			// falls back to its default.
			if (bssi.GetAdjustments().avsr.Count > 3)
			{
				// Adjustments are read as parts of 100000, so 25000 on a 100-unit shorter side
				// gives 25.
				num = num9 * (Convert.ToSingle(bssi.GetAdjustments().avsr[0]) / 100000f);
				num2 = num9 * Convert.ToSingle(bssi.GetAdjustments().avsr[1]) / 100000f;
				num3 = num9 * Convert.ToSingle(bssi.GetAdjustments().avsr[2]) / 100000f;
				num4 = height * Convert.ToSingle(bssi.GetAdjustments().avsr[3]) / 100000f;
			}
			else
			{
				// Defaults: shaft width, head half-width and head length are each a quarter of the
				// shorter side, and the body height is about 66% of the full height.
				num = num9 * 0.25f;
				num2 = num9 * 0.25f;
				num3 = num9 * 0.25f;
				num4 = height * 0.66019f;
			}
		}
		else
		{
			num = num9 * 0.25f;
			num2 = num9 * 0.25f;
			num3 = num9 * 0.25f;
			num4 = height * 0.66019f;
		}
		// num7 is the body height. num8 is where the head begins. num5 and num6 are the inset from
		// the left edge to the head base and to the shaft. For example, with width 100, height 200
		// and the defaults: num7=132.038, num8=175, num5=25, num6=37.5.
		num7 = num4;
		num8 = height - num3;
		num5 = width / 2f - num2;
		num6 = width / 2f - num / 2f;
		PointF[] array = new PointF[11];
		GraphicsPath graphicsPath = new GraphicsPath();
		// Nesting 1 or 4 puts the body at the top with the arrow pointing down. Nesting 2 or 3
		// puts the body at the bottom with the arrow pointing up. For any other value, all 11
		// points stay at (0,0).
		switch (bssi.nesting)
		{
		case 1:
		case 4:
			// Traced with the example numbers, the points are (0,0), (0,132), (37.5,132),
			// (37.5,175), (25,175), (50,200) and back up the right side to (100,0).
			array[0] = new PointF(left, top);
			array[1] = new PointF(left, top + num7);
			array[2] = new PointF(left + num6, top + num7);
			array[3] = new PointF(left + num6, top + num8);
			array[4] = new PointF(left + num5, top + num8);
			array[5] = new PointF(left + width / 2f, top + height);
			array[6] = new PointF(left + width - num5, top + num8);
			array[7] = new PointF(left + width - num6, top + num8);
			array[8] = new PointF(left + width - num6, top + num7);
			array[9] = new PointF(left + width, top + num7);
			array[10] = new PointF(left + width, top);
			break;
		case 2:
		case 3:
			array[0] = new PointF(left, top + height - num7);
			array[1] = new PointF(left + num6, top + height - num7);
			array[2] = new PointF(left + num6, top + num3);
			array[3] = new PointF(left + num5, top + num3);
			array[4] = new PointF(left + width / 2f, top);
			array[5] = new PointF(left + width - num5, top + num3);
			array[6] = new PointF(left + width - num6, top + num3);
			array[7] = new PointF(left + width - num6, top + height - num7);
			array[8] = new PointF(left + width, top + height - num7);
			array[9] = new PointF(left + width, top + height);
			array[10] = new PointF(left, top + height);
			break;
		}
		// array[0] is the body's top-left corner in both layouts, and num7 is its height, so the
		// text box covers only the body.
		textBounds = new RectangleF(array[0].X, array[0].Y, width, num7);
		graphicsPath.AddPolygon(array);
		return graphicsPath;
	}

	internal override void DrawContent()
	{
		DrawText(textBounds);
	}

	/// <summary>
	/// The vertical position of the side points comes from the fourth adjustment item's argg()
	/// value, used directly as a fraction of the height. Otherwise it is 0.64616 of the height. For
	/// example, bounds (0,0,100,200) with the default give (50,0), (0,64.6), (50,200), (100,64.6).
	/// </summary>
	internal static PointF[] ComputeDiamond(RectangleF bounds, CopyableItem adjustments)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float x2 = bounds.X + bounds.Width;
		float y2 = bounds.Y + bounds.Height;
		float num = x + bounds.Width / 2f;
		float height = bounds.Height;
		float num3 = height * 0.64616f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 3)
		{
			num3 = height * (float)adjustments.GetOrCreateItems()[3].argg();
		}
		PointF[] array = new PointF[4];
		array[0] = new PointF(num, y);
		// The left and right points sit at half of num3, not at num3 itself.
		array[1] = new PointF(x, y + num3 / 2f);
		array[2] = new PointF(num, y2);
		array[3] = new PointF(x2, array[1].Y);
		return array;
	}
}
