/*
 * Draws an arrow callout. CreatePath sizes the arrow and box from the shape's adjustment list, or
 * from fixed defaults. It then lays out eleven polygon points chosen by bssi.nesting: 1 or 2 puts
 * the head at the left and the box at the right, 3 or 4 the reverse. It stores the box span in
 * textBounds, which DrawContent uses for text. The constructor seeds textBounds with the full
 * bounds so DrawContent has a rectangle before any CreatePath call. GetAnchorPoints returns four
 * connection points for a rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CalloutShape6 : ShapeBase3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RectangleF textBounds;

	internal CalloutShape6(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		float width = shape.GetBounds().Width;
		RectangleF bounds = shape.GetBounds();
		textBounds = new RectangleF(x, y, width, bounds.Height);
	}

	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		PointF[] array;
		float left = currentX;
		float top = currentY;
		float width = bssi.GetBounds().Width;
		float height = bssi.GetBounds().Height;
		float arrowWidth = 0f;
		float headWidth = 0f;
		float headLength = 0f;
		float boxWidth = 0f;
		float boxEdge = 0f;
		float headStart = 0f;
		float headInset = 0f;
		float shaftInset = 0f;
		float minSide = global::System.Math.Min(width, height);
		if (bssi.GetAdjustments() != null)
		{
			// All four adjustment values are needed. With fewer values, or no adjustments, the
			// defaults are a quarter of the shorter side and a box 0.64616 of the width.
			if (bssi.GetAdjustments().avsr.Count > 3)
			{
				// Adjustments are in 1/100000 of a side, so 25000 on a minSide of 100 gives 25.
				arrowWidth = minSide * (global::System.Convert.ToSingle(bssi.GetAdjustments().avsr[0]) / 100000f);
				headWidth = minSide * global::System.Convert.ToSingle(bssi.GetAdjustments().avsr[1]) / 100000f;
				headLength = minSide * global::System.Convert.ToSingle(bssi.GetAdjustments().avsr[2]) / 100000f;
				boxWidth = width * global::System.Convert.ToSingle(bssi.GetAdjustments().avsr[3]) / 100000f;
			}
			else
			{
				arrowWidth = minSide * 0.25f;
				headWidth = minSide * 0.25f;
				headLength = minSide * 0.25f;
				boxWidth = width * 0.64616f;
			}
		}
		else
		{
			arrowWidth = minSide * 0.25f;
			headWidth = minSide * 0.25f;
			headLength = minSide * 0.25f;
			boxWidth = width * 0.64616f;
		}
		boxEdge = boxWidth;
		headStart = width - headLength;
		// Example with height 100 and arrowWidth and headWidth of 25: shaftInset is 50 - 12.5 =
		// 37.5, so the shaft spans 37.5 to 62.5; headInset is 25, so the head spans 25 to 75.
		headInset = height / 2f - headWidth;
		shaftInset = height / 2f - arrowWidth / 2f;
		GraphicsPath graphicsPath = new GraphicsPath();
		array = new PointF[11];
		int kind = bssi.nesting;
		// A kind outside 1 to 4 leaves all eleven points at (0,0), which gives a degenerate path
		// and a zero-width textBounds.
		if ((uint)(kind - 1) <= 1u)
		{
			array[0] = new PointF(left + width - boxEdge, top);
			array[1] = new PointF(left + width, top);
			array[2] = new PointF(left + width, top + height);
			array[3] = new PointF(left + width - boxEdge, top + height);
			array[4] = new PointF(left + width - boxEdge, top + height - shaftInset);
			array[5] = new PointF(left + headLength, top + height - shaftInset);
			array[6] = new PointF(left + headLength, top + height - headInset);
			array[7] = new PointF(left, top + height / 2f);
			array[8] = new PointF(left + headLength, top + headInset);
			array[9] = new PointF(left + headLength, top + shaftInset);
			array[10] = new PointF(left + width - boxEdge, top + shaftInset);
		}
		else if ((uint)(kind - 3) <= 1u)
		{
			array[0] = new PointF(left, top);
			array[1] = new PointF(left + boxEdge, top);
			array[2] = new PointF(left + boxEdge, top + shaftInset);
			array[3] = new PointF(left + headStart, top + shaftInset);
			array[4] = new PointF(left + headStart, top + headInset);
			array[5] = new PointF(left + width, top + height / 2f);
			array[6] = new PointF(left + headStart, top + height - headInset);
			array[7] = new PointF(left + headStart, top + height - shaftInset);
			array[8] = new PointF(left + boxEdge, top + height - shaftInset);
			array[9] = new PointF(left + boxEdge, top + height);
			array[10] = new PointF(left, top + height);
		}
		// The text area is taken from points 0 and 1 and the full height, so those points must stay on the box.
		textBounds = new RectangleF(array[0].X, array[0].Y, array[1].X - array[0].X, height);
		graphicsPath.AddPolygon(array);
		return graphicsPath;
	}

	internal override void DrawContent()
	{
		DrawText(textBounds);
	}

	internal static PointF[] GetAnchorPoints(RectangleF rect, CopyableItem item)
	{
		PointF[] array;
		float left = rect.X;
		float top = rect.Y;
		float right = rect.X + rect.Width;
		float bottom = rect.Y + rect.Height;
		float middleY = top + rect.Height / 2f;
		float width = rect.Width;
		float boxWidth = width * 0.64616f;
		if (item != null && item.GetOrCreateItems().Count > 3)
		{
			// The fourth item's argg value is used directly as the width fraction, in place of
			// 0.64616.
			boxWidth = width * (float)item.GetOrCreateItems()[3].argg();
		}
		array = new PointF[4];
		// The top and bottom anchors are centred on a box at the right edge whatever the arrow
		// direction; the side anchors sit at mid-height.
		array[0] = new PointF(right - boxWidth / 2f, top);
		array[1] = new PointF(left, middleY);
		array[2] = new PointF(array[0].X, bottom);
		array[3] = new PointF(right, middleY);
		return array;
	}
}
