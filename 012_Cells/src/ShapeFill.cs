/*
 * Holds a path with its brush, outline pen options and an enabled flag, all set once by the
 * constructor; GetPath returns the stored path.
 */
using System.Drawing.Drawing2D;

internal sealed class ShapeFill
{
	internal GraphicsPath path;
	internal System.Drawing.Brush brush;
	internal OutlinePen options;
	internal bool enabled;

	internal ShapeFill(GraphicsPath path, System.Drawing.Brush brush, OutlinePen options, bool enabled)
	{
		this.path = path;
		this.brush = brush;
		this.options = options;
		this.enabled = enabled;
	}

	public GraphicsPath GetPath()
	{
		return this.path;
	}
}
