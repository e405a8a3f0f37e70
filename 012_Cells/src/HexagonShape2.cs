/*
 * Builds a closed outline with one rounded end and one pointed end, with Shape.rki choosing which
 * end is rounded. The content area is narrowed to the middle band before the base class draws it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HexagonShape2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		switch (Shape.rki)
		{
		// The right third becomes a half-ellipse swept clockwise from its top, and the left end
		// comes to a point at mid-height.
		case 1:
		case 2:
			graphicsPath.AddArc(x + 2f * width / 3f, y, width / 3f, height, 270f, 180f);
			graphicsPath.AddLine(x + 5f * width / 6f, y + height, x + width / 6f, y + height);
			graphicsPath.AddLine(x + width / 6f, y + height, x, y + height / 2f);
			graphicsPath.AddLine(x, y + height / 2f, x + width / 6f, y);
			graphicsPath.AddLine(x + width / 6f, y, x + 5f * width / 6f, y);
			break;
		case 3:
		case 4:
			// This is the mirror image, rounded on the left and pointed at the right middle; any
			// other rki value closes an empty figure.
			graphicsPath.AddArc(x, y, width / 3f, height, 90f, 180f);
			graphicsPath.AddLine(x + width / 6f, y, x + 5f * width / 6f, y);
			graphicsPath.AddLine(x + 5f * width / 6f, y, x + width, y + height / 2f);
			graphicsPath.AddLine(x + width, y + height / 2f, x + 5f * width / 6f, y + height);
			graphicsPath.AddLine(x + 5f * width / 6f, y + height, x + width / 6f, y + height);
			break;
		}
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	internal override void DrawContent(RectangleF bounds)
	{
		bounds = GetContentBounds(bounds);
		base.DrawContent(bounds);
	}

	private RectangleF GetContentBounds(RectangleF bounds)
	{
		// A sixth of the width is trimmed from each side, so a 60-wide rectangle at x 0 gives
		// content from x 10 that is 40 wide.
		float x = bounds.X + bounds.Width / 6f;
		float y = bounds.Y;
		return new RectangleF(x, y, 2f * bounds.Width / 3f, bounds.Height);
	}
}
