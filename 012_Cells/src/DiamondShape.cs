/*
 * Builds a diamond outline for a shape and shrinks the area used for its inset.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DiamondShape : ShapeBase
{
	/// <summary>
	/// The vertices are the midpoints of the edges of the bounds, plus a horizontal line through
	/// the middle. For bounds (0,0,8,4) they are (4,0),(8,2),(4,4),(0,2), and the line runs from
	/// (0,2) to (8,2).
	/// </summary>
	internal override GraphicsPath CreateDiamondPath(RectangleF a)
	{
		float x = a.X;
		float y = a.Y;
		float width;
		PointF[] array;
		width = a.Width;
		float num = a.Height;
		array = new PointF[4];
		array[0] = new PointF(x + width / 2f, y);
		array[1] = new PointF(x + width, y + num / 2f);
		array[2] = new PointF(x + width / 2f, y + num);
		array[3] = new PointF(x, y + num / 2f);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddPolygon(array);
		graphicsPath.AddLine(x, y + num / 2f, x + width, y + num / 2f);
		return graphicsPath;
	}

	internal override void DrawInset(RectangleF a)
	{
		a = GetInsetBounds(a);
		base.DrawInset(a);
	}

	/// <summary>
	/// Returns a centered rectangle of half the width and height: (0,0,8,4) gives (2,1,4,2).
	/// </summary>
	private RectangleF GetInsetBounds(RectangleF a)
	{
		float num = a.X + a.Width / 4f;
		float num2 = a.Y + a.Height / 4f;
		return new RectangleF(num, num2, a.Width / 2f, a.Height / 2f);
	}
}
