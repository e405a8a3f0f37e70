/*
 * Builds an outline path of a rectangle plus a three-segment leader line, and draws the shape's
 * text inside that rectangle. The leader's four points come from eight adjustment values or from
 * fixed fractions of the shape size. The constructor may first install a mirroring transform on
 * the canvas for shape kinds 2, 3 and 4. CreatePath and DrawContent each compute the same points
 * and offsets on their own, so the path rectangle and the text rectangle only line up while both
 * keep the same rules. The offsets move the rectangle so that leader points left of or above it do
 * not fall at negative positions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;



internal sealed class BevelShape3 : ShapeBase3
{
	internal BevelShape3(Canvas canvas, float angle, float distance, Shape2 shape) : base(canvas, angle, distance, shape)
	{
		// For kind 2 the matrix maps (x, y) to (x, H − y), for kind 3 to (W − x, H − y) and for
		// kind 4 to (W − x, y), where W and H are the render bounds' width and height; each case
		// calls lpw before handing the matrix to lpn, and any other kind leaves the canvas
		// unchanged.
		switch (ShapeSettings.ShapeKind)
		{
			case 2:
				Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(matrix);
				break;
			case 3:
				Matrix obj2 = new Matrix(-1f, 0f, 0f, -1f, ShapeSettings.GetRenderBounds().Width, ShapeSettings.GetRenderBounds().Height);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(obj2);
				break;
			case 4:
				Matrix obj3 = new Matrix(-1f, 0f, 0f, 1f, ShapeSettings.GetRenderBounds().Width, 0f);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(obj3);
				break;
		}
	}

	/// <summary>
	/// Returns the rectangle a, shifted by the computed offsets, followed by the segments point 1
	/// to 2, 2 to 3 and 3 to 4, all placed relative to a's top-left corner.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF a)
	{
		GraphicsPath obj = new GraphicsPath();
		float left = a.X;
		float top = a.Y;
		float width = a.Width;
		float height = a.Height;
		float x1, y1, x2, y2, x3, y3;
		float x4 = 0f;
		float y4 = 0f;
		// Adjustment values are read in (y, x) pairs, index 0 with 1, 2 with 3 and so on, and each
		// is divided by 100000 and multiplied by the shape size, so 50000 gives half the width or
		// height; fewer than eight values fall back to the defaults below.
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().avsr.Count > 7)
		{
			x1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
			y1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
			x2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
			y2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
			x3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[5]) / 100000f * ShapeSettings.GetWidth();
			y3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[4]) / 100000f * ShapeSettings.GetHeight();
			x4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[7]) / 100000f * ShapeSettings.GetWidth();
			y4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[6]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			// Example with width 120 and height 80: the points become about (−10, 15), (−20, 15),
			// (−20, 80) and (−10, 90.4).
			x1 = -0.08333f * ShapeSettings.GetWidth();
			y1 = 0.1875f * ShapeSettings.GetHeight();
			x2 = -0.16667f * ShapeSettings.GetWidth();
			y2 = 0.1875f * ShapeSettings.GetHeight();
			x3 = -0.16667f * ShapeSettings.GetWidth();
			y3 = ShapeSettings.GetHeight();
			x4 = -0.08333f * ShapeSettings.GetWidth();
			y4 = 1.12963f * ShapeSettings.GetHeight();
		}
		// The nested conditionals take the minimum and maximum of the four x and the four y
		// values; in the example minX is −20, maxX −10, minY 15 and maxY about 90.4.
		float minX = ((x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3);
		minX = ((x4 > minX) ? minX : x4);
		float maxX = ((x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3);
		maxX = ((x4 < maxX) ? maxX : x4);
		float minY = ((y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3);
		minY = ((y4 > minY) ? minY : y4);
		float maxY = ((y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3);
		maxY = ((y4 < maxY) ? maxY : y4);
		float offsetX = 0f;
		float extraX = 0f;
		float offsetY = 0f;
		float extraY = 0f;
		// offsetX and offsetY push the shape right and down by how far the points reach left of or
		// above zero, while extraX and extraY record how far they reach past the width or height;
		// the example gives offsetX 20, offsetY 0, extraX 0 and extraY about 10.4.
		if (minX < 0f)
		{
			offsetX = 0f - minX;
		}
		if (maxX > width)
		{
			extraX = maxX - width;
		}
		if (maxY > height)
		{
			extraY = maxY - height;
		}
		if (minY < 0f)
		{
			offsetY = 0f - minY;
		}
		// Mirroring x to width − x turns a right-hand overhang of extraX into a left-hand one of
		// the same size, so the horizontal offset becomes extraX.
		if (ShapeSettings.GetIsFlippedH())
		{
			x1 = 0f - x1 + width;
			x2 = 0f - x2 + width;
			x3 = 0f - x3 + width;
			x4 = 0f - x4 + width;
			offsetX = extraX;
		}
		// The y coordinates are mirrored to height − y in the same way, and offsetY takes the
		// lower overhang extraY.
		if (ShapeSettings.GetIsFlippedH())
		{
			y1 = 0f - y1 + height;
			y2 = 0f - y2 + height;
			y3 = 0f - y3 + height;
			y4 = 0f - y4 + height;
			offsetY = extraY;
		}
		// The rectangle keeps its size; only its position moves by the offsets.
		RectangleF a2 = new RectangleF(left + offsetX, top + offsetY, width, height);
		obj.AddRectangle(a2);
		obj.AddLine(left + x1 + offsetX, top + y1 + offsetY, left + x2 + offsetX, top + y2 + offsetY);
		// StartFigure before the second and third segments makes each segment its own figure in
		// the path instead of a continuation of the previous one.
		obj.StartFigure();
		obj.AddLine(left + x2 + offsetX, top + y2 + offsetY, left + x3 + offsetX, top + y3 + offsetY);
		obj.StartFigure();
		obj.AddLine(left + x3 + offsetX, top + y3 + offsetY, left + x4 + offsetX, top + y4 + offsetY);
		return obj;
	}

	/// <summary>
	/// Only the offsets are needed for the text box, so the points are computed again but never
	/// mirrored here.
	/// </summary>
	internal override void DrawContent()
	{
		float left = ShapeSettings.GetLeft();
		float top = ShapeSettings.GetTop();
		float width = ShapeSettings.GetWidth();
		float height = ShapeSettings.GetHeight();
		float x1 = 0f;
		float y1 = 0f;
		float x2 = 0f;
		float y2 = 0f;
		float x3 = 0f;
		float y3 = 0f;
		float x4 = 0f;
		float y4 = 0f;
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().avsr.Count > 7)
		{
			x1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
			y1 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
			x2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
			y2 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
			x3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[5]) / 100000f * ShapeSettings.GetWidth();
			y3 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[4]) / 100000f * ShapeSettings.GetHeight();
			x4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[7]) / 100000f * ShapeSettings.GetWidth();
			y4 = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[6]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			x1 = -0.08333f * ShapeSettings.GetWidth();
			y1 = 0.1875f * ShapeSettings.GetHeight();
			x2 = -0.16667f * ShapeSettings.GetWidth();
			y2 = 0.1875f * ShapeSettings.GetHeight();
			x3 = -0.16667f * ShapeSettings.GetWidth();
			y3 = ShapeSettings.GetHeight();
			x4 = -0.08333f * ShapeSettings.GetWidth();
			y4 = 1.12963f * ShapeSettings.GetHeight();
		}
		float minX = ((x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3);
		minX = ((x4 > minX) ? minX : x4);
		float maxX = ((x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3);
		maxX = ((x4 < maxX) ? maxX : x4);
		float minY = ((y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3);
		minY = ((y4 > minY) ? minY : y4);
		float maxY = ((y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3);
		maxY = ((y4 < maxY) ? maxY : y4);
		float offsetX = 0f;
		float extraX = 0f;
		float offsetY = 0f;
		float extraY = 0f;
		if (minX < 0f)
		{
			offsetX = 0f - minX;
		}
		if (maxX > width)
		{
			extraX = maxX - width;
		}
		if (maxY > height)
		{
			extraY = maxY - height;
		}
		if (minY < 0f)
		{
			offsetY = 0f - minY;
		}
		// The offsets are swapped to the overhangs under the same condition that CreatePath uses,
		// keeping the text box on the path rectangle.
		if (ShapeSettings.GetIsFlippedH())
		{
			offsetX = extraX;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			offsetY = extraY;
		}
		RectangleF rectangleF2 = new RectangleF(left + offsetX, top + offsetY, width, height);
		// Unless bcjx reports true, the box shrinks by half of bckf on every side; a value of 4
		// takes 2 off each edge and 4 off both width and height.
		if (!ShapeSettings.GetOutline().bcjx())
		{
			rectangleF2.Inflate((0f - ShapeSettings.GetOutline().bckf()) / 2f, (0f - ShapeSettings.GetOutline().bckf()) / 2f);
		}
		// The amount from GetFontScale moves the left edge right for the two left modes without
		// reducing the width, and trims the width for the two right modes; any other mode leaves
		// the box as it is.
		float num11 = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
		if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.LeftDistributed)
		{
			rectangleF2.X += num11;
		}
		else if (ShapeSettings.GetStartArrow() == AutoFitMode.Right || ShapeSettings.GetStartArrow() == AutoFitMode.RightDistributed)
		{
			rectangleF2.Width -= num11;
		}
		// Text equal to the pooled string is not drawn at all.
		if (!ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rectangleF2, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
		}
	}
}
