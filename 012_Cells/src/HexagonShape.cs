/*
 * Draws a hexagon outline whose left and right points are cut in by an inset of 24 percent of the
 * shorter side. The bounds handed to the base class are narrowed by that same inset on each side.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HexagonShape : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float inset;

	internal override GraphicsPath BuildOutline(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		// For a 100 by 50 shape the inset is 12 and the vertices sit at x 12, 88, 100, 88, 12, 0,
		// while a zero size gives a plain rectangle. Vertices are placed from OffsetX and OffsetY,
		// not from bounds.X and bounds.Y.
		inset = Math.Min(bounds.Width, bounds.Height) * 0.24f;
		if (inset <= 0f)
		{
			graphicsPath.AddRectangle(bounds);
			graphicsPath.CloseFigure();
		}
		else
		{
			PointF[] array = new PointF[6]
			{
				new PointF(inset + OffsetX, OffsetY),
				new PointF(bounds.Width - inset + OffsetX, OffsetY),
				new PointF(bounds.Width + OffsetX, bounds.Height / 2f + OffsetY),
				new PointF(bounds.Width - inset + OffsetX, bounds.Height + OffsetY),
				new PointF(inset + OffsetX, bounds.Height + OffsetY),
				new PointF(OffsetX, bounds.Height / 2f + OffsetY)
			};
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[5]);
			graphicsPath.AddLine(array[5], array[0]);
			graphicsPath.CloseFigure();
		}
		return graphicsPath;
	}

	/// <summary>
	/// Uses the inset left by the last BuildOutline call, which is 0 before any outline is built.
	/// With an inset of 12, width 100 at x 0 becomes width 76 at x 12.
	/// </summary>
	internal override void SetBounds(RectangleF bounds)
	{
		bounds = ShrinkBounds(bounds);
		base.SetBounds(bounds);
	}

	private RectangleF ShrinkBounds(RectangleF bounds)
	{
		float x = bounds.X + inset;
		float y = bounds.Y;
		return new RectangleF(x, y, bounds.Width - 2f * inset, bounds.Height);
	}
}
