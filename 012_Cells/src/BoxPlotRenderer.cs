/*
 * Sets up a mirrored drawing transform for the shape's kind. It then works out the two ends of a
 * slanted line and the position of a vertical line, using the shape's adjustment values or fixed
 * defaults, and these points may fall outside the shape's box. CreatePath and DrawContent repeat
 * the same calculation: each turns the most negative coordinate into a shift that moves the box
 * right or down, so that coordinate lands on the box's left or top edge. When the shape is
 * flipped, each uses the overflow past the far edge as the shift instead. CreatePath builds the
 * outline path from the result, and DrawContent places and draws the text in the shifted box.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BoxPlotRenderer : ShapeBase3
{
	internal BoxPlotRenderer(Canvas canvas, float offsetX, float offsetY, Shape2 shape)
		: base(canvas, offsetX, offsetY, shape)
	{
		// Each matrix maps into the render bounds: kind 2 sends y to height - y, kind 3 sends x to
		// width - x and y to height - y, and kind 4 sends x to width - x. Any other kind leaves
		// the canvas untouched, and the matrix goes to lpn only after lpw is called.
		switch (ShapeSettings.ShapeKind)
		{
			case 2:
			{
				Matrix matrix3 = new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(matrix3);
				break;
			}
			case 3:
			{
				Matrix matrix5 = new Matrix(-1f, 0f, 0f, -1f, ShapeSettings.GetRenderBounds().Width, ShapeSettings.GetRenderBounds().Height);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(matrix5);
				break;
			}
			case 4:
			{
				Matrix matrix4 = new Matrix(-1f, 0f, 0f, 1f, ShapeSettings.GetRenderBounds().Width, 0f);
				GraphicsCanvas.lpw();
				GraphicsCanvas.lpn(matrix4);
				break;
			}
		}
	}

	/// <summary>
	/// Adjustments are scaled by the width and height from ShapeSettings, while clamping and the
	/// path itself use the passed bounds.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float startX = 0f;
		float endX = 0f;
		float startY = 0f;
		float endY = 0f;
		GraphicsPath result = new GraphicsPath();
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		if (ShapeSettings.GetAdjustments() != null)
		{
			// Fewer than four adjustment values falls back to the same defaults as a missing
			// adjustment object.
			if (ShapeSettings.GetAdjustments().avsr.Count > 3)
			{
				// Adjustment values are in 1/100000 of the shape size; even indices scale by
				// height, odd by width. For example, 50000 on a width of 200 gives 100.
				startX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
				endX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
				startY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
				endY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
			}
			else
			{
				// For a 120 by 80 shape these defaults give startX -10, endX -46, startY 15 and
				// endY 90.
				startX = -0.08333f * ShapeSettings.GetWidth();
				endX = -0.38333f * ShapeSettings.GetWidth();
				startY = 0.1875f * ShapeSettings.GetHeight();
				endY = 1.125f * ShapeSettings.GetHeight();
			}
		}
		else
		{
			startX = -0.08333f * ShapeSettings.GetWidth();
			endX = -0.38333f * ShapeSettings.GetWidth();
			startY = 0.1875f * ShapeSettings.GetHeight();
			endY = 1.125f * ShapeSettings.GetHeight();
		}
		float minX = ((startX > endX) ? endX : startX);
		float maxX = ((startX < endX) ? endX : startX);
		float minY = ((startY > endY) ? endY : startY);
		float maxY = ((startY < endY) ? endY : startY);
		float shiftX = 0f;
		float overflowX = 0f;
		float overflowY = 0f;
		float shiftY = 0f;
		// With those defaults minX is -46, so shiftX is 46; maxY of 90 exceeds the height of 80,
		// so overflowY is 10 while shiftY stays 0.
		if (minX < 0f)
		{
			shiftX = 0f - minX;
		}
		if (maxX > width)
		{
			overflowX = maxX - width;
		}
		if (maxY > height)
		{
			overflowY = maxY - height;
		}
		if (minY < 0f)
		{
			shiftY = 0f - minY;
		}
		// Flipping mirrors the coordinates inside the box and takes the far-edge overflow as the
		// shift. With the defaults, startX -10 becomes 130 on a width of 120, and shiftX becomes 0
		// because maxX (-10) never passes the width.
		if (ShapeSettings.GetIsFlippedV())
		{
			startX = 0f - startX + width;
			endX = 0f - endX + width;
			shiftX = overflowX;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			startY = 0f - startY + height;
			endY = 0f - endY + height;
			shiftY = overflowY;
		}
		// The same shift moves the box and both lines, keeping them in step.
		RectangleF rectangle = new RectangleF(x + shiftX, y + shiftY, width, height);
		result.AddRectangle(rectangle);
		result.AddLine(x + startX + shiftX, y + startY + shiftY, x + endX + shiftX, y + endY + shiftY);
		// Without a new figure, the vertical line would be joined to the end of the slanted one.
		result.StartFigure();
		result.AddLine(x + startX + shiftX, y + shiftY, x + startX + shiftX, y + height + shiftY);
		return result;
	}

	internal override void DrawContent()
	{
		float startX = 0f;
		float endX = 0f;
		float startY = 0f;
		float endY = 0f;
		float left = ShapeSettings.GetLeft();
		float top = ShapeSettings.GetTop();
		float width = ShapeSettings.GetWidth();
		float height = ShapeSettings.GetHeight();
		startX = 0f;
		endX = 0f;
		startY = 0f;
		endY = 0f;
		// Offsets follow the same rules as CreatePath, but the text box starts from the shape's
		// own left and top, not from passed bounds.
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().avsr.Count > 3)
		{
			startX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 100000f * ShapeSettings.GetWidth();
			endX = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[3]) / 100000f * ShapeSettings.GetWidth();
			startY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f * ShapeSettings.GetHeight();
			endY = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			startX = -0.08333f * ShapeSettings.GetWidth();
			endX = -0.38333f * ShapeSettings.GetWidth();
			startY = 0.1875f * ShapeSettings.GetHeight();
			endY = 1.125f * ShapeSettings.GetHeight();
		}
		float minX = ((startX > endX) ? endX : startX);
		float maxX = ((startX < endX) ? endX : startX);
		float minY = ((startY > endY) ? endY : startY);
		float maxY = ((startY < endY) ? endY : startY);
		float shiftX = 0f;
		float overflowX = 0f;
		float shiftY = 0f;
		float overflowY = 0f;
		if (minX < 0f)
		{
			shiftX = 0f - minX;
		}
		if (maxX > width)
		{
			overflowX = maxX - width;
		}
		if (maxY > height)
		{
			overflowY = maxY - height;
		}
		if (minY < 0f)
		{
			shiftY = 0f - minY;
		}
		if (ShapeSettings.GetIsFlippedV())
		{
			startX = 0f - startX + width;
			endX = 0f - endX + width;
			shiftX = overflowX;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			startY = 0f - startY + height;
			endY = 0f - endY + height;
			shiftY = overflowY;
		}
		RectangleF rect = new RectangleF(left + shiftX, top + shiftY, width, height);
		// When bcjx on the outline is false, the box shrinks by half of bckf on each side; a value
		// of 4, for example, takes 2 off every edge and 4 off both width and height.
		if (!ShapeSettings.GetOutline().bcjx())
		{
			rect.Inflate((0f - ShapeSettings.GetOutline().bckf()) / 2f, (0f - ShapeSettings.GetOutline().bckf()) / 2f);
		}
		float fontScale = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
		// The font scale moves the left edge right for start arrow modes 7 and 9, or narrows the
		// box for modes 0 and 8; other modes keep the box as it is.
		if (ShapeSettings.GetStartArrow() == (AutoFitMode)7 || ShapeSettings.GetStartArrow() == (AutoFitMode)9)
		{
			rect.X += fontScale;
		}
		else if (ShapeSettings.GetStartArrow() == (AutoFitMode)0 || ShapeSettings.GetStartArrow() == (AutoFitMode)8)
		{
			rect.Width -= fontScale;
		}
		// Nothing is drawn when the text equals the pooled string for this key, so the box
		// adjustments above are then discarded.
		if (ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			return;
		}
		// DrawText receives the adjusted box along with the alignment, font, text colour, both
		// arrow settings and fill.
		BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rect, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
	}
}
