/*
 * Computes the axis-aligned extent of drawing commands without drawing anything. Each geometric
 * override turns its shape into a few points, maps them through the current transform of the state
 * from bounds.apqt(), and widens four running min/max fields by half the stroke width; GetBounds
 * reads the result. Text uses its own layout matrix instead, and path building, clipping, pausing,
 * commit, rollback and flush throw, so only a sequence of simple draw calls can be measured.
 */
using System;
using System.Drawing;

internal sealed class BoundsRenderer : RenderSink
{
	private yy bounds;

	/// <summary>
	/// The minimum fields start at float.MaxValue and the maximum fields at float.MinValue, so the
	/// first tracked point sets all four; if nothing is tracked, GetBounds returns a rectangle with
	/// negative width and height.
	/// </summary>
	private float minX = float.MaxValue;

	private float minY = float.MaxValue;

	private float maxX = float.MinValue;

	private float maxY = float.MinValue;

	internal BoundsRenderer(yy bounds)
	{
		this.bounds = bounds;
	}

	internal override void DrawString(PointF pos, string s)
	{
		TrackText(pos, s);
	}

	internal override void DrawStringAt(PointF pos, string s)
	{
		TrackText(pos, s);
	}

	internal override void DrawDot(PointF pos, RgbColor color)
	{
		TrackPoint(pos, GetPenSize());
	}

	/// <summary>
	/// The segment runs from the point returned by bounds.apqv() to pos; both ends are transformed
	/// and padded by the pen half-width.
	/// </summary>
	internal override void DrawLine(PointF pos)
	{
		float penSize = GetPenSize();
		PointF[] array = new PointF[2];
		array[0] = bounds.apqv();
		array[1] = pos;
		TrackPoints(array, penSize);
	}

	internal override void Stroke(RectangleF rect)
	{
		TrackRect(rect);
	}

	internal override void Reset(RectangleF rect)
	{
		TrackRect(rect);
	}

	internal override void Begin(RectangleF rect)
	{
		TrackRect(rect);
	}

	internal override void DrawImage(RectangleRegionReader region, StrokeStyle style, BrushBase brush)
	{
		TrackRect(region.GetBounds());
	}

	internal override void DrawPolygon(PointF[] ps)
	{
		TrackPoints(ps, GetPenSize());
	}

	internal override void DrawLines(PointF[] ps)
	{
		TrackPoints(ps, GetPenSize());
	}

	internal override void DrawPaths(PointF[][] ps)
	{
		TrackPathSets(ps, GetPenSize());
	}

	internal override void DrawCurve(PointF[] ps)
	{
		TrackPoints(ps, GetPenSize());
	}

	internal override void FillPaths(PointF[][] ps)
	{
		TrackPathSets(ps, GetPenSize());
	}

	internal override void DrawArc(RectangleF rect, PointF start, PointF end)
	{
		TrackArc(rect, start, end);
	}

	internal override void FillEllipse(RectangleF rect)
	{
		TrackRect(rect);
	}

	internal override void FillArc(RectangleF rect, PointF start, PointF end)
	{
		TrackArc(rect, start, end);
	}

	internal override void DrawPie(RectangleF rect, PointF start, PointF end)
	{
		TrackArc(rect, start, end);
	}

	internal override void DrawRoundRect(RectangleF rect, SizeF sixe)
	{
		TrackRect(rect);
	}

	internal override void DrawBitmap(RectangleF destRect, RectangleF srcRect, byte[] data)
	{
		TrackRect(srcRect);
	}

	/// <summary>
	/// This override and the ones after it that image-transform, build or clip paths, or control
	/// pausing and commits all end in ThrowUnsupported, so a measured sequence must not contain
	/// them.
	/// </summary>
	internal override void DrawTransformedImage(RectangleF destRect, RectangleF srcRect, AffineMatrix2 matrix, RgbColor color, BlendMode2 mode, byte[] data)
	{
		ThrowUnsupported();
	}

	internal override void ClearPath()
	{
		ThrowUnsupported();
	}

	internal override void ClosePath()
	{
		ThrowUnsupported();
	}

	internal override void Pause()
	{
		ThrowUnsupported();
	}

	internal override void Resume()
	{
		ThrowUnsupported();
	}

	internal override void Commit()
	{
		ThrowUnsupported();
	}

	internal override void Rollback()
	{
		ThrowUnsupported();
	}

	internal override void Flush()
	{
		ThrowUnsupported();
	}

	internal override void ClipToPath(aez path)
	{
		ThrowUnsupported();
	}

	internal override void ClipToRegion(elg region)
	{
		ThrowUnsupported();
	}

	/// <summary>
	/// Left empty: antialiasing has no effect on the tracked extents.
	/// </summary>
	public override void SetAntiAlias(bool enabled)
	{
	}

	private static void ThrowUnsupported()
	{
		throw new InvalidOperationException("Bounds can be calculated only in a static way");
	}

	/// <summary>
	/// Builds the text box from the measured size plus per-character spacing, lets BuildTransform
	/// place it relative to pos, and maps its four corners through the returned matrix rather than
	/// through the current transform.
	/// </summary>
	private void TrackText(PointF pos, string s)
	{
		ShapeRenderState state = bounds.apqt();
		SizeF sizeF = state.MeasureText(s);
		// Example: a measured width of 50, spacing 2 and five characters give a box 60 wide.
		sizeF = new SizeF(sizeF.Width + state.GetSpacing() * s.Length, sizeF.Height);
		PointF[] array = new PointF[1];
		array[0] = pos;
		AffineMatrix2 matrix = state.BuildTransform(array, sizeF, state.GetFontSpec());
		// The origin is read back from the array after BuildTransform, so any change it makes to
		// the passed point is used.
		PointF pointF = array[0];
		PointF[] array3 = new PointF[4];
		array3[0] = new PointF(pointF.X, pointF.Y);
		array3[1] = new PointF(pointF.X + sizeF.Width, pointF.Y);
		array3[2] = new PointF(pointF.X, pointF.Y + sizeF.Height);
		array3[3] = new PointF(pointF.X + sizeF.Width, pointF.Y + sizeF.Height);
		matrix.alry(array3);
		// Pen padding is zero for text, so only the mapped corners count.
		ExpandBoundsAll(array3, 0f);
	}

	/// <summary>
	/// Only two opposite corners are tracked; e.g. a rect at (10,20) of size 30x40 tracks (10,20)
	/// and (40,60) before transformation.
	/// </summary>
	private void TrackRect(RectangleF rect)
	{
		float penSize = GetPenSize();
		PointF[] array = new PointF[2];
		array[0] = new PointF(rect.X, rect.Y);
		array[1] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
		TrackPoints(array, penSize);
	}

	/// <summary>
	/// Tracks the arc ends, then adds the side midpoints of the rectangle that the code assigns to
	/// the pair of start and end quadrants, measured around the rectangle centre.
	/// </summary>
	private void TrackArc(RectangleF rect, PointF start, PointF end)
	{
		float penSize = GetPenSize();
		// PointF is a struct, so the array holds copies and the re-centering below still starts
		// from the untransformed start and end.
		PointF[] array = new PointF[2];
		array[0] = start;
		array[1] = end;
		TrackPoints(array, penSize);
		PointF topLeft = new PointF(rect.X, rect.Y);
		PointF bottomRight = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
		PointF center = new PointF((topLeft.X + bottomRight.X) / 2f, (topLeft.Y + bottomRight.Y) / 2f);
		start = new PointF(start.X - center.X, start.Y - center.Y);
		end = new PointF(end.X - center.X, end.Y - center.Y);
		// Example: a start in quadrant 2 and an end in quadrant 4 track the bottom and left
		// midpoints; a start in 3 and an end in 2 track top, right and bottom.
		int startQuadrant = GetQuadrant(start);
		int endQuadrant = GetQuadrant(end);
		PointF right = new PointF(bottomRight.X, center.Y);
		PointF bottom = new PointF(center.X, bottomRight.Y);
		PointF left = new PointF(topLeft.X, center.Y);
		PointF top = new PointF(center.X, topLeft.Y);
		switch (startQuadrant)
		{
		case 1:
			switch (endQuadrant)
			{
			case 1:
				// When both ends share a quadrant, this ordering test decides between adding no
				// side midpoints and adding all four.
				if (end.X < start.X && end.Y < start.Y)
				{
					return;
				}
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				return;
			case 4:
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				return;
			case 3:
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				return;
			case 2:
				TrackPoint(top, penSize);
				return;
			default:
				throw new InvalidOperationException("Fail to calculate bounds");
			}
		case 2:
			switch (endQuadrant)
			{
			case 2:
				if (end.X < start.X && end.Y > start.Y)
				{
					return;
				}
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				return;
			case 1:
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				return;
			case 4:
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				return;
			case 3:
				TrackPoint(left, penSize);
				return;
			default:
				throw new InvalidOperationException("Fail to calculate bounds");
			}
		case 3:
			switch (endQuadrant)
			{
			case 3:
				if (end.X > start.X && end.Y > start.Y)
				{
					return;
				}
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				return;
			case 2:
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				return;
			case 1:
				TrackPoint(right, penSize);
				TrackPoint(bottom, penSize);
				return;
			case 4:
				TrackPoint(bottom, penSize);
				return;
			default:
				throw new InvalidOperationException("Fail to calculate bounds");
			}
		case 4:
			switch (endQuadrant)
			{
			case 4:
				if (end.X > start.X && end.Y < start.Y)
				{
					return;
				}
				TrackPoint(bottom, penSize);
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				return;
			case 3:
				TrackPoint(left, penSize);
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				return;
			case 2:
				TrackPoint(top, penSize);
				TrackPoint(right, penSize);
				return;
			case 1:
				TrackPoint(right, penSize);
				return;
			default:
				throw new InvalidOperationException("Fail to calculate bounds");
			}
		default:
			throw new InvalidOperationException("Fail to calculate bounds");
		}
	}

	/// <summary>
	/// Axis points are assigned so that every point gets one quadrant: (x&gt;0, 0) is 1, (0,
	/// y&gt;0) is 2, (x&lt;0, 0) is 3, and (0, y&lt;0) and the origin are 4.
	/// </summary>
	private static int GetQuadrant(PointF p)
	{
		if (p.X > 0f && p.Y >= 0f)
		{
			return 1;
		}
		if (p.X <= 0f && p.Y > 0f)
		{
			return 2;
		}
		if (p.X < 0f && p.Y <= 0f)
		{
			return 3;
		}
		return 4;
	}

	/// <summary>
	/// Half the stroke width, since a stroke reaches that far on each side of its path; e.g. width
	/// 4 pads by 2. No stroke brush means no padding.
	/// </summary>
	private float GetPenSize()
	{
		StrokeStyle strokeStyle = bounds.apqt().GetStrokeBrush();
		if (strokeStyle == null)
		{
			return 0f;
		}
		return strokeStyle.Width / 2f;
	}

	/// <summary>
	/// Wraps the point in a one-element array so the transform's array method can map it, then
	/// reads the mapped value back.
	/// </summary>
	internal void TrackPoint(PointF renderPoint, float penSize)
	{
		PointF[] array = new PointF[1];
		array[0] = renderPoint;
		PointF[] array2 = array;
		bounds.apqt().GetTransform().alry(array2);
		renderPoint = array2[0];
		ExpandBounds(renderPoint, penSize);
	}

	/// <summary>
	/// The transform is fetched on each call, so the bounds follow the state at the moment each
	/// shape is drawn.
	/// </summary>
	internal void TrackPoints(PointF[] ps, float penSize)
	{
		bounds.apqt().GetTransform().alry(ps);
		for (int i = 0; i < ps.Length; i++)
		{
			ExpandBounds(ps[i], penSize);
		}
	}

	internal void TrackPathSets(PointF[][] ps, float penSize)
	{
		for (int i = 0; i < ps.Length; i++)
		{
			TrackPoints(ps[i], penSize);
		}
	}

	internal void ExpandBoundsAll(PointF[] ps, float penSize)
	{
		for (int i = 0; i < ps.Length; i++)
		{
			ExpandBounds(ps[i], penSize);
		}
	}

	/// <summary>
	/// Example: point (5,8) with pen half-width 2 can lower minX to 3 and minY to 6 and raise maxX
	/// to 7 and maxY to 10.
	/// </summary>
	private void ExpandBounds(PointF ps, float penSize)
	{
		minX = Math.Min(minX, ps.X - penSize);
		minY = Math.Min(minY, ps.Y - penSize);
		maxX = Math.Max(maxX, ps.X + penSize);
		maxY = Math.Max(maxY, ps.Y + penSize);
	}

	internal RectangleF GetBounds()
	{
		return RectangleF.FromLTRB(minX, minY, maxX, maxY);
	}
}
