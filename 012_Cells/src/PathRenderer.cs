/*
 * Draws a shape's outline paths. Draw picks an origin and size, asks bdxp for the GraphicsPath
 * list, and strokes each path with the outline pen in an anti-aliased state. It then draws the
 * base content and passes the state from lpx back to lpn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class PathRenderer : ShapeBase3
{
	private static long GetAdjustValue(Shape2 shape)
	{
		long result = 50000L;
		if (shape.GetAdjustments() != null && shape.GetAdjustments().avsr.Count > 0)
		{
			result = System.Convert.ToInt64(shape.GetAdjustments().avsr[0]);
		}
		return result;
	}

	internal override void Draw()
	{
		float num = 0f;
		float num2 = 0f;
		// Normally the origin is the negated X and Y of the cached bounds. With swapAxes or
		// isHovered set, currentX and currentY are used instead.
		if (!ShapeSettings.swapAxes && !ShapeSettings.isHovered)
		{
			System.Drawing.RectangleF rectangleF = ShapeSettings.GetCachedBounds();
			num = 0f - rectangleF.X;
			rectangleF = ShapeSettings.GetCachedBounds();
			num2 = 0f - rectangleF.Y;
		}
		else
		{
			num = currentX;
			num2 = currentY;
		}
		System.Drawing.RectangleF rectangleF2 = ShapeSettings.GetBounds();
		float width = rectangleF2.Width;
		rectangleF2 = ShapeSettings.GetBounds();
		float height = rectangleF2.Height;
		// A zero width is replaced by BrushTransforms.GetSweepFraction for the shape's model,
		// while the height is kept even when it is zero.
		if (width == 0f)
		{
			width = (float)BrushTransforms.GetSweepFraction(ShapeSettings.model, true);
		}
		System.Drawing.RectangleF rectangleF3 = new System.Drawing.RectangleF(num, num2, width, height);
		GraphicsPath[] array = bdxp(ShapeSettings, rectangleF3);
		int num3 = array.Length;
		// With no paths nothing is drawn, not even the base content, and the graphics state is
		// left untouched.
		if (num3 > 0)
		{
			System.Drawing.Drawing2D.GraphicsState graphicsState = GraphicsCanvas.lpx();
			GraphicsCanvas.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
			OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
			GetAdjustValue(ShapeSettings);
			for (int i = 0; i < num3; i++)
			{
				// Each path is stroked only while the outline's bcjx() returns false.
				if (!ShapeSettings.GetOutline().bcjx())
				{
					GraphicsCanvas.lpn(pen, array[i]);
				}
			}
			base.DrawContent();
			GraphicsCanvas.lpn(graphicsState);
		}
	}
}
