/*
 * Sets up a shape whose drawing is mirrored left to right when its kind is 4, and computes the
 * three corners of a right-pointing triangle filling a rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowTransform : ShapeBase3
{
	internal ArrowTransform(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		if (ShapeSettings.ShapeKind == 4)
		{
			RectangleF bounds2 = ShapeSettings.GetRenderBounds();
			// Maps x to width minus x, flipping horizontally within the bounds.
			Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, bounds2.Width, 0f);
			GraphicsCanvas.SaveState();
			GraphicsCanvas.ApplyTransform(matrix);
		}
	}

	internal static System.Drawing.PointF[] GetArrowPoints(System.Drawing.RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float x2 = bounds.X + bounds.Width;
		float y2 = bounds.Y + bounds.Height;
		float y3 = y + bounds.Height / 2f;
		// Example: bounds (0,0,10,4) give (0,0), (10,2), (0,4).
		return new PointF[3]
		{
			new PointF(x, y),
			new PointF(x2, y3),
			new PointF(x, y2)
		};
	}
}
