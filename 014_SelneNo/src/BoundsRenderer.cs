/*
 * Measures the area that a sequence of metafile drawing calls would cover, without drawing
 * anything. Each draw or fill override reduces its geometry to points: rectangle corners, polygon
 * vertices, arc endpoints plus ellipse side midpoints, or the corners of a measured text box. It
 * passes them through a matrix taken from the VectorRenderer's current graphics state and widens
 * four running min/max fields, padded by half the current pen width. Callers make the draw calls
 * first and then read GetBounds. SaveState, RestoreState, ResetTransform, ResetClip, BeginLayer,
 * EndContainer, SetClip, SetBrush and DrawTransformedImage throw InvalidOperationException instead
 * of being measured.
 */
using System;
using System.Drawing;

internal sealed class BoundsRenderer : MetafileRendererBase
{
	/// <summary>
	/// The graphics state is read from this renderer on every call, so the pen and matrix used are
	/// the ones in effect when each draw call is made, not at construction.
	/// </summary>
	private VectorRenderer vectorRenderer;

	/// <summary>
	/// The extremes start inverted so that the first point added sets all four. If nothing is ever
	/// added, GetBounds gets left at float.MaxValue and right at float.MinValue, giving negative
	/// width and height.
	/// </summary>
	private float minX = float.MaxValue;

	private float minY = float.MaxValue;

	private float maxX = float.MinValue;

	private float maxY = float.MinValue;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:BoundsRenderer"/> class.</summary>
	/// <param name="renderer">The renderer.</param>
	internal BoundsRenderer(VectorRenderer renderer)
	{
		vectorRenderer = renderer;
	}

	internal override void DrawTextAt(PointF location, string text)
	{
		// DrawTextAt and DrawString measure the same way, through AddText.
		AddText(location, text);
	}

	internal override void DrawString(PointF location, string text)
	{
		AddText(location, text);
	}

	internal override void DrawStringWithFormat(PointF location, ArgbColor color)
	{
		// Only the location itself is added, padded by half the pen width. The color is not used
		// and no text extent is measured.
		AddPoint(location, GetHalfPenWidth());
	}

	internal override void DrawPoint(PointF point)
	{
		// The renderer's origin is added along with the point, so the bounds always stretch to
		// include the origin too.
		float dpiFactor = GetHalfPenWidth();
		AddPoints(new PointF[2]
		{
			vectorRenderer.GetOrigin(),
			point
		}, dpiFactor);
	}

	internal override void FillRectangle(RectangleF rect)
	{
		AddRectangle(rect);
	}

	internal override void FillEllipse(RectangleF rect)
	{
		AddRectangle(rect);
	}

	internal override void ClipRectangle(RectangleF rect)
	{
		AddRectangle(rect);
	}

	internal override void DrawImage(GlyphRegionMap path, StrokeStyle pen, BrushDescriptor brush)
	{
		// The path's own bounds are used, then padded by the pen like any other rectangle.
		AddRectangle(path.GetBounds());
	}

	internal override void __nb3dd2dbaf88ab531b631631d(PointF[] pts)
	{
		AddPoints(pts, GetHalfPenWidth());
	}

	internal override void DrawPolygon(PointF[] pts)
	{
		AddPoints(pts, GetHalfPenWidth());
	}

	internal override void FillPaths(PointF[][] series)
	{
		AddPointSets(series, GetHalfPenWidth());
	}

	internal override void DrawLines(PointF[] pts)
	{
		AddPoints(pts, GetHalfPenWidth());
	}

	internal override void DrawPaths(PointF[][] series)
	{
		AddPointSets(series, GetHalfPenWidth());
	}

	internal override void DrawArc(RectangleF rect, PointF start, PointF startTangent)
	{
		// DrawArc, FillPie and DrawPie all share AddArc, so a pie adds the same points as the arc
		// alone.
		AddArc(rect, start, startTangent);
	}

	internal override void DrawEllipse(RectangleF rect)
	{
		AddRectangle(rect);
	}

	internal override void FillPie(RectangleF rect, PointF start, PointF startTangent)
	{
		AddArc(rect, start, startTangent);
	}

	internal override void DrawPie(RectangleF rect, PointF start, PointF startTangent)
	{
		AddArc(rect, start, startTangent);
	}

	internal override void DrawRectangleWithSize(RectangleF rect, SizeF margin)
	{
		AddRectangle(rect);
	}

	internal override void DrawImageData(RectangleF source, RectangleF rectCoords, byte[] bmpContent)
	{
		// Only the destination rectangle counts. The source rectangle and the bitmap bytes have no
		// effect on the bounds.
		AddRectangle(rectCoords);
	}

	internal override void DrawTransformedImage(RectangleF source, RectangleF destination, TransformMatrix transform, ArgbColor color, RasterOperation operation, byte[] data)
	{
		ThrowNotSupported();
	}

	internal override void __ndab30e257d710d5a2d8e52e0()
	{
		ThrowNotSupported();
	}

	internal override void EndContainer()
	{
		ThrowNotSupported();
	}

	internal override void SaveState()
	{
		ThrowNotSupported();
	}

	internal override void RestoreState()
	{
		ThrowNotSupported();
	}

	internal override void ResetTransform()
	{
		ThrowNotSupported();
	}

	internal override void ResetClip()
	{
		ThrowNotSupported();
	}

	internal override void BeginLayer()
	{
		ThrowNotSupported();
	}

	internal override void SetClip(Font2 font)
	{
		ThrowNotSupported();
	}

	internal override void SetBrush(Region2 region)
	{
		ThrowNotSupported();
	}

	/// <summary>
	/// Accepts and ignores the flag. It has no effect on the measured geometry.
	/// </summary>
	public override void SetAntiAlias(bool enabled)
	{
	}

	/// <summary>
	/// The not supported exception to throw (for improper usage scenario).
	/// </summary>
	private static void ThrowNotSupported()
	{
		throw new InvalidOperationException(StringDecoder.DecodeString(312833434));
	}

	/// <summary>
	/// Emits a string.
	/// </summary>
	/// <param name="location">The location.</param>
	/// <param name="text">The string.</param>
	private void AddText(PointF location, string text)
	{
		GraphicsState3 graphics = vectorRenderer.GetGraphicsState();
		// The size comes from bciv, and then bckf() is added once per character. For example, a
		// width of 50 with bckf() = 2 and 5 characters gives 60.
		SizeF s = graphics.bciv(text);
		s = new SizeF(s.Width + (float)graphics.bckf() * (float)text.Length, s.Height);
		PointF[] drawPoints = new PointF[1] { location };
		// The location is passed to bcjd in an array and read back afterwards. The matrix that
		// bcjd returns, not the bcky one, is applied to the four box corners.
		TransformMatrix transform = graphics.bcjd(drawPoints, s, graphics.bcjl());
		location = drawPoints[0];
		PointF[] formBound = new PointF[4]
		{
			new PointF(location.X, location.Y),
			new PointF(location.X + s.Width, location.Y),
			new PointF(location.X, location.Y + s.Height),
			new PointF(location.X + s.Width, location.Y + s.Height)
		};
		transform.bonm(formBound);
		// Text gets no pen padding, so the margin is 0.
		ExpandBoundsForPoints(formBound, 0f);
	}

	/// <summary>
	/// Increment area by specified pen thickness
	/// </summary>
	/// <param name="rect">Rectangle to measure.</param>
	private void AddRectangle(RectangleF rect)
	{
		// Only the two opposite corners, (X, Y) and (X + Width, Y + Height), are added, each
		// padded by half the pen width.
		float dpiFactor = GetHalfPenWidth();
		AddPoints(new PointF[2]
		{
			new PointF(rect.X, rect.Y),
			new PointF(rect.X + rect.Width, rect.Y + rect.Height)
		}, dpiFactor);
	}

	private void AddArc(RectangleF ellipse, PointF start, PointF startTangent)
	{
		float dpiFactor = GetHalfPenWidth();
		// The array holds copies of the two structs, so whatever AddPoints does to it leaves the
		// local start and startTangent untouched for the quadrant math below.
		PointF[] points = new PointF[2] { start, startTangent };
		float penThickness = dpiFactor;
		AddPoints(points, penThickness);
		PointF focusPoint = new PointF(ellipse.X, ellipse.Y);
		PointF lowerPoint = new PointF(ellipse.X + ellipse.Width, ellipse.Y + ellipse.Height);
		// For example, with ellipse (0, 0, 10, 10), focusPoint is (0, 0), lowerPoint is (10, 10)
		// and the center is (5, 5).
		PointF centerPoint = new PointF((focusPoint.X + lowerPoint.X) / 2f, (focusPoint.Y + lowerPoint.Y) / 2f);
		start = new PointF(start.X - centerPoint.X, start.Y - centerPoint.Y);
		startTangent = new PointF(startTangent.X - centerPoint.X, startTangent.Y - centerPoint.Y);
		// Both endpoints are made relative to the center before their quadrants are taken. For
		// example, start (9, 6) becomes (4, 1), which is quadrant 1, and startTangent (1, 6)
		// becomes (-4, 1), which is quadrant 2.
		int itemI = GetQuadrant(start);
		int itemJ = GetQuadrant(startTangent);
		// Each start/end quadrant pair adds a fixed subset of four side midpoints: max X
		// (lowerPoint.X, center Y), max Y (center X, lowerPoint.Y), min X (focusPoint.X, center Y)
		// and min Y (center X, focusPoint.Y). Each one goes through AddPoint, so it gets the same
		// matrix and padding as the endpoints.
		switch (itemI)
		{
		case 1:
			switch (itemJ)
			{
			case 1:
				// When both points share a quadrant, only the endpoints count if the second point
				// lies at both a smaller X and a smaller Y. Otherwise all four side points are
				// added. For example, start (4, 1) with (1, 4) fails the Y test, so all four are
				// added.
				if (startTangent.X < start.X && startTangent.Y < start.Y)
				{
					break;
				}
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				return;
			case 4:
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				return;
			case 3:
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				return;
			// Following the example above, quadrant 1 to quadrant 2 adds only (5, 0).
			case 2:
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				return;
			}
			break;
		case 2:
			switch (itemJ)
			{
			case 2:
				if (startTangent.X < start.X && startTangent.Y > start.Y)
				{
					break;
				}
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				return;
			case 1:
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				return;
			case 4:
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				return;
			case 3:
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				return;
			}
			break;
		case 3:
			switch (itemJ)
			{
			case 3:
				if (startTangent.X > start.X && startTangent.Y > start.Y)
				{
					break;
				}
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				return;
			case 2:
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				return;
			case 1:
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				return;
			case 4:
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				return;
			}
			break;
		case 4:
			switch (itemJ)
			{
			case 4:
				if (startTangent.X > start.X && startTangent.Y < start.Y)
				{
					break;
				}
				AddPoint(new PointF(centerPoint.X, lowerPoint.Y), penThickness);
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				return;
			case 3:
				AddPoint(new PointF(focusPoint.X, centerPoint.Y), penThickness);
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				return;
			case 2:
				AddPoint(new PointF(centerPoint.X, focusPoint.Y), penThickness);
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				return;
			case 1:
				AddPoint(new PointF(lowerPoint.X, centerPoint.Y), penThickness);
				return;
			}
			break;
		default:
			throw new InvalidOperationException(StringDecoder.DecodeString(312833368));
		}
	}

	private static int GetQuadrant(PointF point)
	{
		// Points on an axis are assigned one way each. (3, 0) is quadrant 1, (0, 3) is 2, (-3, 0)
		// is 3, and (0, -3) and the center (0, 0) both fall through to 4.
		if ((double)point.X > 0.0 && (double)point.Y >= 0.0)
		{
			return 1;
		}
		if ((double)point.X <= 0.0 && (double)point.Y > 0.0)
		{
			return 2;
		}
		if ((double)point.X < 0.0 && (double)point.Y <= 0.0)
		{
			return 3;
		}
		return 4;
	}

	private float GetHalfPenWidth()
	{
		// When there is no pen, the margin is 0. Otherwise it is half the width, so a pen of width
		// 4 pads each side by 2.
		StrokeStyle pen = vectorRenderer.GetGraphicsState().bcjg();
		if (pen == null)
		{
			return 0f;
		}
		return pen.GetWidth() / 2f;
	}

	/// <summary>
	/// Increment area by specified pen thickness
	/// </summary>
	/// <param name="point">A point to measure.</param>
	/// <param name="penThickness">Pen thickness in world units.</param>
	internal void AddPoint(PointF point, float penThickness)
	{
		PointF[] array = new PointF[1] { point };
		// The single point goes through bonm of the bcky matrix in a one-element array and is read
		// back before the bounds are widened.
		vectorRenderer.GetGraphicsState().bcky().bonm(array);
		point = array[0];
		ExpandBounds(point, penThickness);
	}

	/// <summary>
	/// Increment area by specified pen thickness
	/// </summary>
	/// <param name="points">Points of a polygon to measure.</param>
	/// <param name="penThickness">Pen thickness in world units.</param>
	internal void AddPoints(PointF[] points, float penThickness)
	{
		// The caller's own array is handed to bonm and then read, so the bounds see whatever bonm
		// leaves in it. DrawPolygon and DrawLines pass their arguments straight through.
		vectorRenderer.GetGraphicsState().bcky().bonm(points);
		for (int i = 0; i < points.Length; i++)
		{
			ExpandBounds(points[i], penThickness);
		}
	}

	/// <summary>
	/// Increment area by specified pen thickness
	/// </summary>
	/// <param name="series">Points of a polygon to measure.</param>
	/// <param name="penThickness">Pen thickness in world units.</param>
	internal void AddPointSets(PointF[][] series, float penThickness)
	{
		// Each inner array is handled by AddPoints separately. An empty outer array adds nothing.
		for (int i = 0; i < series.Length; i++)
		{
			AddPoints(series[i], penThickness);
		}
	}

	/// <summary>
	/// Increment area by specified pen thickness
	/// </summary>
	/// <param name="points">Curve points to measure.</param>
	/// <param name="dpiFactor">Pen thickness in world units.</param>
	internal void ExpandBoundsForPoints(PointF[] points, float dpiFactor)
	{
		// Unlike AddPoints, this skips the bcky matrix. AddText uses it because its points are
		// already mapped by the matrix from bcjd.
		for (int i = 0; i < points.Length; i++)
		{
			ExpandBounds(points[i], dpiFactor);
		}
	}

	private void ExpandBounds(PointF point, float penThickness)
	{
		// For example, point (10, 20) with a margin of 2 can lower the minimums to 8 and 18 and
		// raise the maximums to 12 and 22.
		minX = Math.Min(minX, point.X - penThickness);
		minY = Math.Min(minY, point.Y - penThickness);
		maxX = Math.Max(maxX, point.X + penThickness);
		maxY = Math.Max(maxY, point.Y + penThickness);
	}

	internal RectangleF GetBounds()
	{
		// The running extremes become left, top, right and bottom, so width is maxX minus minX.
		return RectangleF.FromLTRB(minX, minY, maxX, maxY);
	}
}
