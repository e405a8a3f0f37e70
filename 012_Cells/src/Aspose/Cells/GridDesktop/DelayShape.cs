/*
 * Draws a shape with one straight side and one half-ellipse side, and narrows the text area to fit
 * inside it. RenderContext.Direction picks which side is curved; any direction other than 1 to 4
 * leaves the path empty before it is closed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Aspose.Cells.GridDesktop;

internal sealed class DelayShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		switch (RenderContext.Direction)
		{
		case 1:
		case 2:
			// For bounds (0,0,100,50): a top edge to (50,0), the right half of the full-width
			// ellipse down to (50,50), a bottom edge back to (0,50), then up the left side.
			graphicsPath.AddLine(x, y, x + 0.5f * width, y);
			graphicsPath.AddArc(x, y, width, height, 270f, 180f);
			graphicsPath.AddLine(x + width / 2f, y + height, x, y + height);
			graphicsPath.AddLine(x, y + height, x, y);
			break;
		case 3:
		case 4:
			graphicsPath.AddArc(x, y, width, height, 90f, 180f);
			graphicsPath.AddLine(x + width / 2f, y, x + width, y);
			graphicsPath.AddLine(x + width, y, x + width, y + height);
			graphicsPath.AddLine(x + width, y + height, x + width / 2f, y + height);
			break;
		}
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	internal override void SetTextBounds(RectangleF bounds)
	{
		bounds = GetTextBounds(bounds);
		base.SetTextBounds(bounds);
	}

	private RectangleF GetTextBounds(RectangleF bounds)
	{
		RectangleF inset = ItemPainter.InsetForEllipse(bounds);
		float dx = inset.X - bounds.X;
		float dy = inset.Y - bounds.Y;
		float x = bounds.X;
		float y = bounds.Y + dy;
		// Only the width loses dx because one side is straight, and the left edge stays at
		// bounds.X. Example: bounds (0,0,100,50) with an inset of 15 and 7 give (0,7,85,36).
		return new RectangleF(x, y, bounds.Width - dx, bounds.Height - 2f * dy);
	}
}
