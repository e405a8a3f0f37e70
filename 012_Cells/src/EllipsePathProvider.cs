/*
 * Builds a new ellipse path inscribed in the given bounds, which the caller receives and must
 * dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class EllipsePathProvider : PathBuilder
{
	internal override GraphicsPath CreateEllipsePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddEllipse(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		return graphicsPath;
	}
}
