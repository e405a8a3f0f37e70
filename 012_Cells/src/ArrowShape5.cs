/*
 * Builds the outline of a box joined to an arrow as one eleven-point polygon, pointing right for
 * nesting 1 or 2 and left for 3 or 4, and draws text inside it. Sizes come from four adjustment
 * values in 1/100000 units, with fixed defaults when fewer are given. CreatePath also resets the
 * text rectangle that DrawContent later uses, so DrawContent reflects whichever path was built
 * last. GetTabPoints gives four handle points for the same box width.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowShape5 : ShapeBase3 {
	/// <summary>
	/// Text area passed to DrawText. It starts as the full shape size at (x, y), and CreatePath
	/// replaces it on every call.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF textBounds;

	internal ArrowShape5(Canvas canvas, float x, float y, Shape2 shapeInfo)
		: base(canvas, x, y, shapeInfo)
	{
		RectangleF rectangleF = shapeInfo.GetBounds();
		float width = rectangleF.Width;
		// Bounds are read again here to take the height.
		rectangleF = shapeInfo.GetBounds();
		textBounds = new RectangleF(x, y, width, rectangleF.Height);
	}

	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		// Reset to the full bounds on each call. Only nesting 1 and 2 narrow it afterwards, so for
		// nesting 3 and 4 text covers the whole bounds. The polygon below takes its size from
		// currentX, currentY and the shape's own bounds, not from this parameter.
		textBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		float left = currentX;
		float top = currentY;
		float width = shape.GetBounds().Width;
		float height = shape.GetBounds().Height;
		float minSide = Math.Min(width, height);
		float shaftHeight;
		float headHeight;
		float headLength;
		float boxWidth;
		// Needs at least four values. Each is divided by 100000: with a 200x100 shape, minSide is
		// 100, so a first value of 25000 gives a shaftHeight of 25.
		if (shape.GetAdjustments() != null && shape.GetAdjustments().Values.Count > 3)
		{
			shaftHeight = minSide * (Convert.ToSingle(shape.GetAdjustments().Values[0]) / 100000f);
			headHeight = minSide * Convert.ToSingle(shape.GetAdjustments().Values[1]) / 100000f;
			headLength = minSide * Convert.ToSingle(shape.GetAdjustments().Values[2]) / 100000f;
			boxWidth = width * Convert.ToSingle(shape.GetAdjustments().Values[3]) / 100000f;
		}
		else
		{
			// For 200x100 the defaults give 25 for shaft height, head height and head length, and
			// 129.232 for the box width.
			shaftHeight = minSide * 0.25f;
			headHeight = minSide * 0.25f;
			headLength = minSide * 0.25f;
			boxWidth = width * 0.64616f;
		}
		// Continuing 200x100 with the defaults: headStart is 175, headInset is 50 - 25 = 25 and
		// shaftInset is 50 - 12.5 = 37.5. The head therefore spans y 25..75 and the shaft y
		// 37.5..62.5.
		float headStart = width - headLength;
		float headInset = height / 2f - headHeight;
		float shaftInset = height / 2f - shaftHeight / 2f;
		GraphicsPath result = new GraphicsPath();
		PointF[] array = new PointF[11];
		// Any other nesting value adds no polygon, so the path is returned empty.
		switch (shape.nesting)
		{
		case 1:
		case 2:
			// Traced from the box's top-left corner along its top edge, down into the shaft, out
			// to the tip at the middle of the right edge, then back along the mirrored lower side.
			array[0] = new PointF(left, top);
			array[1] = new PointF(left + boxWidth, top);
			array[2] = new PointF(left + boxWidth, top + shaftInset);
			array[3] = new PointF(left + headStart, top + shaftInset);
			array[4] = new PointF(left + headStart, top + headInset);
			array[5] = new PointF(left + width, top + height / 2f);
			array[6] = new PointF(left + headStart, top + height - headInset);
			array[7] = new PointF(left + headStart, top + height - shaftInset);
			array[8] = new PointF(left + boxWidth, top + height - shaftInset);
			array[9] = new PointF(left + boxWidth, top + height);
			array[10] = new PointF(left, top + height);
			result.AddPolygon(array);
			// Text is limited to the box part: boxWidth wide and the full height.
			textBounds = new RectangleF(array[0], new SizeF(array[1].X - array[0].X, height));
			break;
		case 3:
		case 4:
			// Mirror of the case above: the box sits at the right edge and the tip at the middle
			// of the left edge.
			array[0] = new PointF(left + width - boxWidth, top);
			array[1] = new PointF(left + width, top);
			array[2] = new PointF(left + width, top + height);
			array[3] = new PointF(left + width - boxWidth, top + height);
			array[4] = new PointF(left + width - boxWidth, top + height - shaftInset);
			array[5] = new PointF(left + headLength, top + height - shaftInset);
			array[6] = new PointF(left + headLength, top + height - headInset);
			array[7] = new PointF(left, top + height / 2f);
			array[8] = new PointF(left + headLength, top + headInset);
			array[9] = new PointF(left + headLength, top + shaftInset);
			array[10] = new PointF(left + width - boxWidth, top + shaftInset);
			result.AddPolygon(array);
			break;
		}
		return result;
	}

	internal override void DrawContent()
	{
		base.DrawText(textBounds);
	}

	/// <summary>
	/// Returns the box's top-middle, the left-middle, the box's bottom-middle and the right-middle,
	/// in that order. The fourth adjustment item is used directly as a fraction of the width.
	/// </summary>
	internal static PointF[] GetTabPoints(RectangleF bounds, CopyableItem adjustments)
	{
		float left = bounds.X;
		float top = bounds.Y;
		float right = bounds.X + bounds.Width;
		float bottom = bounds.Y + bounds.Height;
		float middleY = top + bounds.Height / 2f;
		float width = bounds.Width;
		float boxWidth = width * 0.64616f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 3)
		{
			boxWidth = width * (float)adjustments.GetOrCreateItems()[3].GetValue();
		}
		PointF[] points = new PointF[4];
		// With width 200 and the default box width, this point lies 64.616 to the right of left.
		points[0] = new PointF(left + boxWidth / 2f, top);
		points[1] = new PointF(left, middleY);
		points[2] = new PointF(points[0].X, bottom);
		points[3] = new PointF(right, middleY);
		return points;
	}
}
