/*
 * Builds a four-sided outline whose top and bottom edges are offset by a fixed share of the width,
 * and fits text inside it. CreatePath takes the slant direction from ShapeSettings.ShapeKind and
 * places its points relative to the inherited currentX and currentY. DrawText narrows the text
 * area by the same share before calling the base class.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ChamferShape : ShapeBase3
{
	/// <summary>
	/// One fifth of the width, so a shape 100 wide offsets its edges by 20.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static float chamferRatio = 0.2f;

	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float num = chamferRatio * bounds.Width;
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		PointF[] array = new PointF[4];
		switch (ShapeSettings.ShapeKind)
		{
		// For width 100, kinds 1 and 3 start the top edge 20 in and end the bottom edge 20 short;
		// kinds 2 and 4 mirror this, and any other kind leaves all four points at (0,0).
		case 1:
		case 3:
			array[0] = new PointF(num + currentX, currentY);
			array[1] = new PointF(width + currentX, currentY);
			array[2] = new PointF(width - num + currentX, height + currentY);
			array[3] = new PointF(currentX, height + currentY);
			break;
		case 2:
		case 4:
			array[0] = new PointF(currentX, currentY);
			array[1] = new PointF(width - num + currentX, currentY);
			array[2] = new PointF(width + currentX, height + currentY);
			array[3] = new PointF(num + currentX, height + currentY);
			break;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddPolygon(array);
		return graphicsPath;
	}

	internal override void DrawText(RectangleF cubeReg)
	{
		cubeReg = InsetBounds(cubeReg);
		base.DrawText(cubeReg);
	}

	/// <summary>
	/// Keeps only the horizontal band that every row of the outline covers: a width of 100 becomes
	/// x + 20 with a width of 60.
	/// </summary>
	private RectangleF InsetBounds(RectangleF rectangle)
	{
		float num = chamferRatio * rectangle.Width;
		float x = rectangle.X + num;
		float y = rectangle.Y;
		return new RectangleF(x, y, rectangle.Width - 2f * num, rectangle.Height);
	}
}
