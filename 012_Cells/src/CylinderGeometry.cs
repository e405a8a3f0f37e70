/*
 * Builds a cylinder outline inside a bounding rectangle and narrows the area handed to the base
 * kdv to the cylinder's body. The outline is made of two half-width arcs across the top 20% of the
 * height, the right edge, two arcs across the bottom 20%, and the left edge. A static
 * RenderContext value picks which sign each arc sweep takes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CylinderGeometry : ShapeBase2
{
	internal override GraphicsPath kdu(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		// Values other than 1 to 4 match no case, so an empty path is returned.
		switch (RenderContext.rki)
		{
		case 2:
		case 4:
			graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, 180f);
			graphicsPath.AddArc(x + bounds.Width * 0.5f, y, 0.5f * width, 0.2f * height, 180f, -180f);
			graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
			graphicsPath.AddArc(x + bounds.Width * 0.5f, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
			graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
			graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
			break;
		case 1:
		case 3:
			graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, -180f);
			graphicsPath.AddArc(x + 0.5f * width, y, 0.5f * width, 0.2f * height, 180f, 180f);
			graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
			graphicsPath.AddArc(x + 0.5f * width, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
			graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
			graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
			break;
		}
		return graphicsPath;
	}

	internal override void kdv(RectangleF bounds)
	{
		// Example: bounds (0, 0, 100, 50) become (0, 10, 100, 30), which drops the top and bottom
		// 20% where the caps lie.
		bounds = GetBodyBounds(bounds);
		base.kdv(bounds);
	}

	private RectangleF GetBodyBounds(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y + bounds.Height * 0.2f;
		return new RectangleF(x, y, bounds.Width, bounds.Height * 0.6f);
	}
}
