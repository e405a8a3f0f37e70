/*
 * Builds a fixed 11-point polygon scaled to a rectangle's width and height.
 * ShapeSettings.ShapeKind picks one of four mirrored orientations. GetPolygonPoints returns a
 * 7-point subset of the first orientation, placed at the rectangle's own corner.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeGeometry6 : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF a)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		// Position comes from the inherited currentX and currentY, not from a.X and a.Y; only the
		// size of a is used. For example, currentX 10, currentY 20, width 100 and height 50 put
		// case 1's first point at (10, 29).
		float num = this.currentX;
		float num2 = this.currentY;
		float width = a.Width;
		float height = a.Height;
		PointF[] array = new PointF[11];
		// The cases are mirror images. Case 2 flips case 1 vertically (a fraction y becomes 1 -
		// y), case 4 flips case 1 horizontally, and case 3 flips case 2 horizontally. Any other
		// ShapeKind leaves all eleven points at (0, 0).
		switch (ShapeSettings.ShapeKind)
		{
		case 1:
			array[0] = new PointF(num, num2 + 0.18f * height);
			array[1] = new PointF(num + 0.4f * width, num2);
			array[2] = new PointF(num + 0.6f * width, num2 + 0.28f * height);
			array[3] = new PointF(num + 0.51f * width, num2 + 0.32f * height);
			array[4] = new PointF(num + 0.77f * width, num2 + 0.56f * height);
			array[5] = new PointF(num + 0.7f * width, num2 + 0.6f * height);
			array[6] = new PointF(num + width, num2 + height);
			array[7] = new PointF(num + 0.47f * width, num2 + 0.7f * height);
			array[8] = new PointF(num + 0.59f * width, num2 + 0.65f * height);
			array[9] = new PointF(num + 0.24f * width, num2 + 0.46f * height);
			array[10] = new PointF(num + 0.35f * width, num2 + 0.4f * height);
			break;
		case 2:
			array[0] = new PointF(num + width, num2);
			array[1] = new PointF(num + 0.7f * width, num2 + 0.4f * height);
			array[2] = new PointF(num + 0.77f * width, num2 + 0.44f * height);
			array[3] = new PointF(num + 0.51f * width, num2 + 0.68f * height);
			array[4] = new PointF(num + 0.6f * width, num2 + 0.72f * height);
			array[5] = new PointF(num + 0.4f * width, num2 + height);
			array[6] = new PointF(num, num2 + 0.82f * height);
			array[7] = new PointF(num + 0.35f * width, num2 + 0.6f * height);
			array[8] = new PointF(num + 0.24f * width, num2 + 0.54f * height);
			array[9] = new PointF(num + 0.59f * width, num2 + 0.35f * height);
			array[10] = new PointF(num + 0.47f * width, num2 + 0.3f * height);
			break;
		case 3:
			array[0] = new PointF(num, num2);
			array[1] = new PointF(num + 0.3f * width, num2 + 0.4f * height);
			array[2] = new PointF(num + 0.23f * width, num2 + 0.44f * height);
			array[3] = new PointF(num + 0.49f * width, num2 + 0.68f * height);
			array[4] = new PointF(num + 0.4f * width, num2 + 0.72f * height);
			array[5] = new PointF(num + 0.6f * width, num2 + height);
			array[6] = new PointF(num + width, num2 + 0.82f * height);
			array[7] = new PointF(num + 0.65f * width, num2 + 0.6f * height);
			array[8] = new PointF(num + 0.76f * width, num2 + 0.54f * height);
			array[9] = new PointF(num + 0.41f * width, num2 + 0.35f * height);
			array[10] = new PointF(num + 0.53f * width, num2 + 0.3f * height);
			break;
		case 4:
			array[0] = new PointF(num + width, num2 + 0.18f * height);
			array[1] = new PointF(num + 0.6f * width, num2);
			array[2] = new PointF(num + 0.4f * width, num2 + 0.28f * height);
			array[3] = new PointF(num + 0.49f * width, num2 + 0.32f * height);
			array[4] = new PointF(num + 0.23f * width, num2 + 0.56f * height);
			array[5] = new PointF(num + 0.3f * width, num2 + 0.6f * height);
			array[6] = new PointF(num, num2 + height);
			array[7] = new PointF(num + 0.53f * width, num2 + 0.7f * height);
			array[8] = new PointF(num + 0.41f * width, num2 + 0.65f * height);
			array[9] = new PointF(num + 0.76f * width, num2 + 0.46f * height);
			array[10] = new PointF(num + 0.65f * width, num2 + 0.4f * height);
			break;
		}
		graphicsPath.AddPolygon(array);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	internal static PointF[] GetPolygonPoints(RectangleF a)
	{
		// Unlike CreatePath, this uses the rectangle's X and Y. The seven points are case 1's
		// vertices 1, 0, 9, 7, 6, 4 and 2 in that order, so for a = (0, 0, 100, 50) the fifth
		// point is (100, 50).
		float num = a.X;
		float num2 = a.Y;
		float right = a.X + a.Width;
		float bottom = a.Y + a.Height;
		float width = a.Width;
		float height = a.Height;
		return new PointF[]
		{
			new PointF(num + 0.4f * width, num2),
			new PointF(num, num2 + 0.18f * height),
			new PointF(num + 0.24f * width, num2 + 0.46f * height),
			new PointF(num + 0.47f * width, num2 + 0.7f * height),
			new PointF(right, bottom),
			new PointF(num + 0.77f * width, num2 + 0.56f * height),
			new PointF(num + 0.6f * width, num2 + 0.28f * height)
		};
	}
}
