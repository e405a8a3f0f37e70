/*
 * Builds a new GraphicsPath holding a single rectangle that exactly spans the given bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RectangleGeometry : ShapeBase2
{
	internal override GraphicsPath ToGraphicsPath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(bounds);
		return graphicsPath;
	}
}
