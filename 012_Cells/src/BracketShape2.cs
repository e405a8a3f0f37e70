/*
 * Builds a GraphicsPath for a bracket-like shape: 300 degrees of the ellipse in the bounds, closed
 * off by a square corner in the remaining quadrant. The switch value picks which quadrant gets the
 * corner. DrawContent shrinks the bounds with an ellipse inset before delegating to the base
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BracketShape2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		// Values 1 to 4 pick the orientation; any other value returns an empty path. In each case
		// the last line ends at the point where the arc started, and the path joins consecutive
		// segments, which closes the outline.
		switch (Shape.rki)
		{
		case 1:
		{
			// Starts at 45 degrees (lower right, since GDI+ angles run clockwise with y pointing
			// down) and sweeps 300 degrees counterclockwise. The missing quadrant is the lower
			// right.
			graphicsPath.AddArc(x, y, width, height, 45f, -300f);
			// Point on the ellipse at 45 degrees: with bounds (0,0,100,100), cos 315 is about
			// 0.707 and sin 315 is about -0.707, giving (85.36, 85.36), which is the arc's start
			// point.
			double endX = x + width / 2f + width / 2f * Math.Cos(AngleMath.ToRadians(315.0));
			double endY = y + height / 2f - height / 2f * Math.Sin(AngleMath.ToRadians(315.0));
			graphicsPath.AddLine(x + width / 2f, y + height, x + width, y + height);
			graphicsPath.AddLine(x + width, y + height, x + width, (float)endY);
			graphicsPath.AddLine(x + width, (float)endY, (float)endX, (float)endY);
			break;
		}
		case 2:
		{
			// Mirror of case 1: the sweep starts at -45 degrees (upper right) and runs clockwise,
			// so the square corner sits at the top right.
			graphicsPath.AddArc(x, y, width, height, -45f, 300f);
			double endX = x + width / 2f + width / 2f * Math.Cos(AngleMath.ToRadians(315.0));
			double endY = y + height / 2f + height / 2f * Math.Sin(AngleMath.ToRadians(315.0));
			graphicsPath.AddLine(x + width / 2f, y, x + width, y);
			graphicsPath.AddLine(x + width, y, x + width, (float)endY);
			graphicsPath.AddLine(x + width, (float)endY, (float)endX, (float)endY);
			break;
		}
		case 3:
		{
			// The arc starts at the top center. The lines then run from the upper-left ellipse
			// point out to the left edge, up to the top-left corner, and back to the top center.
			graphicsPath.AddArc(x, y, width, height, 270f, 300f);
			double endX = x + width / 2f - width / 2f * Math.Cos(AngleMath.ToRadians(315.0));
			double endY = y + height / 2f + height / 2f * Math.Sin(AngleMath.ToRadians(315.0));
			graphicsPath.AddLine((float)endX, (float)endY, x, (float)endY);
			graphicsPath.AddLine(x, (float)endY, x, y);
			graphicsPath.AddLine(x, y, x + width / 2f, y);
			break;
		}
		case 4:
		{
			// The arc starts at the bottom center and sweeps counterclockwise. The corner fills
			// the lower-left quadrant and returns to the bottom center.
			graphicsPath.AddArc(x, y, width, height, 90f, -300f);
			double endX = x + width / 2f - width / 2f * Math.Cos(AngleMath.ToRadians(315.0));
			double endY = y + height / 2f - height / 2f * Math.Sin(AngleMath.ToRadians(315.0));
			graphicsPath.AddLine((float)endX, (float)endY, x, (float)endY);
			graphicsPath.AddLine(x, (float)endY, x, y + height);
			graphicsPath.AddLine(x, y + height, x + width / 2f, y + height);
			break;
		}
		}
		return graphicsPath;
	}

	internal override void DrawContent(RectangleF bounds)
	{
		// The inset is applied before the base draws, so content stays inside the curved outline
		// rather than the full rectangle.
		bounds = ItemPainter.InsetForEllipse(bounds);
		base.DrawContent(bounds);
	}
}
