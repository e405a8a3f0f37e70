/*
 * Draws a symbol shape. The constructor may flip the canvas according to ShapeSettings.nesting,
 * DrawContent places text in an inner box of the shape bounds, and BuildVertices returns five
 * outline points. The first four points are the midpoints of the area's edges, which form a
 * diamond. The fifth is offset from the center by two adjustment fractions.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class SymbolShape : ShapeBase3
{
	internal SymbolShape(Canvas canvas, float left, float top, Shape2 shape)
		: base(canvas, left, top, shape)
	{
		RectangleF rectangleF = default(RectangleF);
		// Each matrix is applied after lpw on the canvas. Case 2 mirrors vertically (y' = height -
		// y), case 3 turns 180 degrees (x' = width - x, y' = height - y), and case 4 mirrors
		// horizontally (x' = width - x). Any other value leaves the canvas untouched.
		switch (ShapeSettings.nesting)
		{
		case 2:
		{
			float elements3 = 1f;
			float elements4 = 0f;
			float elements5 = 0f;
			float elements6 = -1f;
			float elements7 = 0f;
			rectangleF = ShapeSettings.GetRenderBounds();
			Matrix orientationTransform = new Matrix(elements3, elements4, elements5, elements6, elements7, rectangleF.Height);
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(orientationTransform);
			break;
		}
		case 3:
		{
			float elements = -1f;
			float elements2 = 0f;
			float elements3 = 0f;
			float elements4 = -1f;
			rectangleF = ShapeSettings.GetRenderBounds();
			float elements5 = rectangleF.Width;
			rectangleF = ShapeSettings.GetRenderBounds();
			Matrix orientationTransform2 = new Matrix(elements, elements2, elements3, elements4, elements5, rectangleF.Height);
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(orientationTransform2);
			break;
		}
		case 4:
		{
			float elements3 = -1f;
			float elements4 = 0f;
			float elements5 = 0f;
			float elements6 = 1f;
			rectangleF = ShapeSettings.GetRenderBounds();
			Matrix orientationTransform3 = new Matrix(elements3, elements4, elements5, elements6, rectangleF.Width, 0f);
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(orientationTransform3);
			break;
		}
		}
	}

	internal override void DrawContent()
	{
		RectangleF bounds = ShapeSettings.GetBounds();
		float x = bounds.X;
		bounds = ShapeSettings.GetBounds();
		// The text box starts 16% in and 23% down, and it is 60% of the bounds in each direction.
		// Bounds (0, 0, 100, 50) give (16, 11.5, 60, 30).
		float x2 = x + bounds.Width * 0.16f;
		bounds = ShapeSettings.GetBounds();
		float y = bounds.Y;
		bounds = ShapeSettings.GetBounds();
		float num = y + bounds.Height * 0.23f;
		bounds = ShapeSettings.GetBounds();
		float width = bounds.Width * 0.6f;
		bounds = ShapeSettings.GetBounds();
		RectangleF rect = new RectangleF(x2, num, width, bounds.Height * 0.6f);
		// When bcjx returns false, the box shrinks by half of bckf on each side. A value of 2
		// trims 1 from every edge.
		if (!ShapeSettings.GetOutline().bcjx())
		{
			rect.Inflate((0f - ShapeSettings.GetOutline().bckf()) / 2f, (0f - ShapeSettings.GetOutline().bckf()) / 2f);
		}
		float num2 = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
		// A Left or Top start arrow moves the box right by the font scale. A Bottom or Right one
		// narrows the box by that amount instead.
		if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.Top)
		{
			rect.X += num2;
		}
		else if (ShapeSettings.GetStartArrow() == AutoFitMode.Bottom || ShapeSettings.GetStartArrow() == AutoFitMode.Right)
		{
			rect.Width -= num2;
		}
		rect.X += (float)ShapeSettings.GetLayout().bxwj();
		rect.Y += (float)ShapeSettings.GetLayout().bxwk();
		// Text equal to the pooled string from StringPool.Lookup is not drawn.
		if (!ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rect, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
		}
	}

	internal static PointF[] BuildVertices(RectangleF area, CopyableItem adjustments)
	{
		float width = area.Width;
		float height = area.Height;
		float num;
		float num3;
		float num5;
		float num6;
		float left;
		float top;
		float num2;
		float num4;
		num5 = width * -0.20833f;
		num6 = height * 0.625f;
		left = area.Left;
		top = area.Top;
		num2 = area.Left + width;
		num4 = area.Top + height;
		num = left + width / 2f;
		num3 = top + height / 2f;
		// The default fractions, -0.20833 of the width and 0.625 of the height, are replaced only
		// when at least two adjustment items exist.
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 1)
		{
			num5 = width * (float)adjustments.GetOrCreateItems()[0].argg();
			num6 = height * (float)adjustments.GetOrCreateItems()[1].argg();
		}
		// Example: the area (0, 0, 96, 80) with the defaults gives (48, 0), (0, 40), (48, 80),
		// (96, 40) and about (28, 90).
		return new PointF[5]
		{
			new PointF(num, top),
			new PointF(left, num3),
			new PointF(num, num4),
			new PointF(num2, num3),
			new PointF(num + num5, num3 + num6)
		};
	}
}
