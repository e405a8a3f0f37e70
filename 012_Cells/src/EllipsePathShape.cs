/*
 * Supplies ShapeBase2's outline as a new GraphicsPath holding one ellipse fitted to the bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class EllipsePathShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath path = new GraphicsPath();
		path.AddEllipse(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		return path;
	}
}
