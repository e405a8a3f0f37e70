/*
 * Builds the outline of a double-headed arrow: a left head and a right head joined by a bar, and
 * keeps the bar's rectangle for ApplyBounds. CreatePath takes barHeight and the head inset from
 * the bssi adjustments or from defaults. It then returns one of two degenerate figures or the
 * closed ten-point outline. ApplyBounds returns whatever CreatePath last stored, or the
 * constructor's full rectangle before that, so the path must be built first to get the bar area.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

#pragma warning disable 1591

internal sealed class CalloutShape3 : ShapeBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF bounds;

	internal CalloutShape3(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		float width = shape.GetBounds().Width;
		RectangleF shapeBounds = shape.GetBounds();
		bounds = new RectangleF(x, y, width, shapeBounds.Height);
	}

	/// <summary>
	/// Returns a GraphicsPath that describes the shape's outline.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		float barHeight = 1f;
		float inset = 1f;
		PointF[] points = new PointF[10];
		GraphicsPath path = new GraphicsPath();
		// With the default inset, width - inset equals half the height on wide rects, or half the
		// width on tall ones.
		float ratio = rect.Width > rect.Height ? rect.Width / rect.Height : 1f;
		if (bssi.GetAdjustments() != null)
		{
			// Both avsr[0] and avsr[1] are read, so the values are used only when it has at least
			// two.
			if (bssi.GetAdjustments().avsr.Count > 1)
			{
				// Values are in 100000ths: an avsr[0] of 50000 makes the bar half the rect height.
				barHeight = rect.Height * Convert.ToSingle(bssi.GetAdjustments().avsr[0]) / 100000f;
				inset = rect.Width * (1f - Convert.ToSingle(bssi.GetAdjustments().avsr[1]) / (100000f * ratio));
			}
			else
			{
				barHeight = rect.Height * 0.5f;
				// ratio is held at 1 for tall rects. For example, 200x100 gives inset = 200 * (1 -
				// 50000/200000) = 150, while 100x200 gives ratio 1 and inset 50.
				inset = rect.Width * (1f - 50000f / (100000f * ratio));
			}
		}
		else
		{
			barHeight = rect.Height * 0.5f;
			inset = rect.Width * (1f - 50000f / (100000f * ratio));
		}
		// No bar with a full-width inset gives an open figure: a line across the middle plus the
		// right edge. bounds is not updated.
		if (barHeight <= 0f && inset == rect.Width)
		{
			points[0] = new PointF(currentX, rect.Height / 2f + currentY);
			points[1] = new PointF(rect.Width + currentX, currentY);
			points[2] = new PointF(rect.Width + currentX, rect.Height / 2f + currentY);
			points[3] = new PointF(rect.Width + currentX, rect.Height + currentY);
			path.AddLine(points[0], points[2]);
			path.AddLine(points[1], points[2]);
			path.AddLine(points[2], points[3]);
			return path;
		}
		// No bar and no inset collapse to one triangle from the left corners to the right middle.
		if (barHeight <= 0f && inset <= 0f)
		{
			points[0] = new PointF(currentX, currentY);
			points[1] = new PointF(rect.Width + currentX, rect.Height / 2f + currentY);
			points[2] = new PointF(currentX, rect.Height + currentY);
			path.AddLine(points[0], points[1]);
			path.AddLine(points[1], points[2]);
			path.AddLine(points[2], points[0]);
			return path;
		}
		int kind = bssi.nesting;
		if (kind >= 1 && kind <= 4)
		{
			// From the left tip the points go over the top to the right tip: the left head, the
			// bar top at (height - barHeight)/2, then the right head. They then mirror back
			// underneath.
			points[0] = new PointF(currentX, rect.Height / 2f + currentY);
			points[1] = new PointF(rect.Width - inset + currentX, currentY);
			points[2] = new PointF(rect.Width - inset + currentX, (rect.Height - barHeight) / 2f + currentY);
			points[3] = new PointF(inset + currentX, (rect.Height - barHeight) / 2f + currentY);
			points[4] = new PointF(inset + currentX, currentY);
			points[5] = new PointF(rect.Width + currentX, rect.Height / 2f + currentY);
			points[6] = new PointF(inset + currentX, rect.Height + currentY);
			points[7] = new PointF(inset + currentX, (rect.Height - barHeight) / 2f + barHeight + currentY);
			points[8] = new PointF(rect.Width - inset + currentX, (rect.Height - barHeight) / 2f + barHeight + currentY);
			points[9] = new PointF(rect.Width - inset + currentX, rect.Height + currentY);
		}
		path.AddLine(points[0], points[1]);
		path.AddLine(points[1], points[2]);
		path.AddLine(points[2], points[3]);
		path.AddLine(points[3], points[4]);
		path.AddLine(points[4], points[5]);
		path.AddLine(points[5], points[6]);
		path.AddLine(points[6], points[7]);
		path.AddLine(points[7], points[8]);
		path.AddLine(points[8], points[9]);
		path.AddLine(points[9], points[0]);
		path.CloseFigure();
		// offset is the run of the left head's slope from points[1] down to the bar top. For
		// 200x100 at the origin with defaults, points 0 to 2 are (0,50), (50,0) and (50,25), so
		// offset = 25/50*50 = 25 and bounds becomes (25,25,150,50).
		float offset = (points[2].Y - points[1].Y) / (points[0].Y - points[1].Y) * (points[1].X - points[0].X);
		bounds = new RectangleF(points[2].X - offset, points[2].Y, 2f * inset - rect.Width + 2f * offset, barHeight);
		return path;
	}

	internal override RectangleF ApplyBounds(RectangleF rect)
	{
		return bounds;
	}

	/// <summary>
	/// Uses rect's own origin and takes adjustment values from argg without the 100000 divisor. A
	/// 200x100 rect at the origin with defaults gives head bases at x 50 and 150, bar edges
	/// (100,25) and (100,75), and tips (0,50) and (200,50).
	/// </summary>
	internal static PointF[] ComputeVertices(RectangleF rect, CopyableItem adjustments)
	{
		PointF[] points;
		float left = rect.X;
		float top = rect.Y;
		float right = rect.X + rect.Width;
		float bottom = rect.Y + rect.Height;
		float centerX = left + rect.Width / 2f;
		float centerY = top + rect.Height / 2f;
		float width = rect.Width;
		float height = rect.Height;
		float ratio = width > height ? width / height : 1f;
		float barHeight = height / 2f;
		float inset = width * (1f - 0.5f / ratio);
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 1)
		{
			barHeight = height * (float)adjustments.GetOrCreateItems()[0].argg();
			inset = width * (1f - (float)adjustments.GetOrCreateItems()[1].argg() / ratio);
		}
		points = new PointF[8];
		points[0] = new PointF(left + inset, top);
		points[1] = new PointF(centerX, top + (height - barHeight) / 2f);
		points[2] = new PointF(right - inset, top);
		points[3] = new PointF(left, centerY);
		points[4] = new PointF(points[2].X, bottom);
		points[5] = new PointF(centerX, bottom - (height - barHeight) / 2f);
		points[6] = new PointF(points[0].X, bottom);
		points[7] = new PointF(right, centerY);
		return points;
	}
}
