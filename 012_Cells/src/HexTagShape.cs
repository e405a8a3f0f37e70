/*
 * Builds a closed outline with one rounded end and one pointed end inside the given bounds, using
 * thirds and sixths of the width. It also narrows drawn text to the flat middle section between
 * the two ends. Which end is rounded comes from the shared ShapeSettings.ShapeKind value, read on
 * every call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HexTagShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		// Kinds 1 and 2 round the right end and point the left; kinds 3 and 4 do the reverse. Any
		// other kind adds no segments, so CloseFigure runs on an empty path.
		switch (ShapeSettings.ShapeKind)
		{
		case 1:
		case 2:
			// With bounds 0,0,120,60 the arc's box spans x 80 to 120, the flat edges run from x 20
			// to 100, and the left point sits at (0,30).
			graphicsPath.AddArc(x + 2f * width / 3f, y, width / 3f, height, 270f, 180f);
			graphicsPath.AddLine(x + 5f * width / 6f, y + height, x + width / 6f, y + height);
			graphicsPath.AddLine(x + width / 6f, y + height, x, y + height / 2f);
			graphicsPath.AddLine(x, y + height / 2f, x + width / 6f, y);
			graphicsPath.AddLine(x + width / 6f, y, x + 5f * width / 6f, y);
			break;
		case 3:
		case 4:
			// Mirror of the case above: the half-ellipse sweeps from bottom to top over x 0 to
			// w/3, and the point is at (x + w, y + h/2).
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

	internal override void DrawText(RectangleF bounds)
	{
		bounds = this.GetTextBounds(bounds);
		base.DrawText(bounds);
	}

	private RectangleF GetTextBounds(RectangleF bounds)
	{
		// The text box starts at w/6 and is 2w/3 wide. For width 120 that is x 20 to 100, the same
		// span as the outline's flat edges.
		float x = bounds.X + bounds.Width / 6f;
		float y = bounds.Y;
		return new RectangleF(x, y, 2f * bounds.Width / 3f, bounds.Height);
	}
}
