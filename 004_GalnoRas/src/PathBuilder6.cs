/*
 * Turns the points in a PageBufferHolder's page buffer into closed PathBuilder figures, optionally
 * negating every Y value, and can scale the result. BuildPath walks the points once. Points that
 * IsWrapped or IsSelected become straight points, other points become the middle of a
 * BezierSegment, and a previous point that IsVisible ends the current figure. The startPoint field
 * is shared with SwapStartPoint, so each figure can close back to its first point while the field
 * moves on to the next figure's first point.
 */
using System.Drawing;

internal sealed class PathBuilder6
{
	private TextCursor startPoint;

	private readonly PageBufferHolder geometry;

	private PathBuilder6(PageBufferHolder pathGeometry)
	{
		geometry = pathGeometry;
	}

	public static PathBuilder CreatePath(PageBufferHolder pathGeometry)
	{
		return CreatePathWithDirection(pathGeometry, true);
	}

	public static PathBuilder CreatePathScaled(PageBufferHolder pathGeometry, float strokeWidth)
	{
		PathBuilder path = CreatePathWithDirection(pathGeometry, true);
		path.Transform(CreateScale(strokeWidth));
		return path;
	}

	public static TransformMatrix CreateScale(float designCoordinate)
	{
		TransformMatrix matrix = new TransformMatrix();
		// Example: 10240 gives a uniform scale of 0.5.
		matrix.SetScale(designCoordinate / 20480f);
		return matrix;
	}

	public static void ApplyScale(PathBuilder provider, float strokeWidth)
	{
		provider.Transform(CreateScale(strokeWidth));
	}

	public static PathBuilder CreatePathWithDirection(PageBufferHolder g, bool flipVertical)
	{
		PathBuilder6 builder = new PathBuilder6(g);
		return builder.BuildPath(flipVertical);
	}

	private PathBuilder BuildPath(bool flipVertical)
	{
		// With flipVertical true, num is -1 and every Y that is added is negated.
		int num = (flipVertical ? (-1) : 1);
		PathBuilder path = new PathBuilder();
		PathFigure figure = new PathFigure();
		// The first point starts the first figure and is marked selected, so it is treated as a
		// straight point.
		startPoint = geometry.GetPageBuffer()[0];
		startPoint.SetSelected(true);
		TextCursor previous = startPoint;
		figure.GetElements().Add(new PointPath(new float[] { startPoint.GetCurrentX(), (float)num * startPoint.GetCurrentY() }));
		for (int i = 1; i <= geometry.GetPageBuffer().GetPointCount(); i++)
		{
			// On the final pass, or right after a point that IsVisible, SwapStartPoint returns the
			// saved first point of the finished contour in place of buffer[i]. It also moves
			// startPoint on to buffer[i].
			TextCursor current = ((i >= geometry.GetPageBuffer().GetPointCount() || previous.IsVisible()) ? SwapStartPoint(geometry.GetPageBuffer()[i]) : geometry.GetPageBuffer()[i]);
			if (current.IsWrapped() || current.IsSelected())
			{
				figure.GetElements().Add(new PointPath(new float[] { current.GetCurrentX(), (float)num * current.GetCurrentY() }));
			}
			else
			{
				// A control point needs the following point as the curve's end, and the same swap
				// rule applies to that point.
				TextCursor next = ((i + 1 >= geometry.GetPageBuffer().GetPointCount() || current.IsVisible()) ? SwapStartPoint(geometry.GetPageBuffer()[i + 1]) : geometry.GetPageBuffer()[i + 1]);
				if (next.IsWrapped())
				{
					figure.GetElements().Add(new BezierSegment(new PointF(previous.GetCurrentX(), (float)num * previous.GetCurrentY()), new PointF(current.GetCurrentX(), (float)num * current.GetCurrentY()), new PointF(next.GetCurrentX(), (float)num * next.GetCurrentY())));
					previous = current;
					current = next;
					i++;
				}
				else
				{
					// Two control points in a row get a point halfway between them. For current
					// (10, 20) and next (14, 30), the offsets are Round(2)=2 and Round(5)=5, so
					// the curve ends at (12, 25) and that point starts the next curve.
					int num2 = FloatComparer.Round((float)(next.GetCurrentX() - current.GetCurrentX()) / 2f);
					int num3 = FloatComparer.Round((float)(next.GetCurrentY() - current.GetCurrentY()) / 2f);
					TextCursor middle = new TextCursor(num2, num3, current.GetCurrentX() + num2, current.GetCurrentY() + num3, true, false);
					figure.GetElements().Add(new BezierSegment(new PointF(previous.GetCurrentX(), (float)num * previous.GetCurrentY()), new PointF(current.GetCurrentX(), (float)num * current.GetCurrentY()), new PointF(middle.GetCurrentX(), (float)num * middle.GetCurrentY())));
					previous = current;
					current = middle;
				}
			}
			// Starting a fresh figure here re-reads current from the buffer, so the swapped-in
			// start point is not carried into it.
			if (previous.IsVisible())
			{
				AddFigure(figure, path);
				figure = new PathFigure();
				if (i < geometry.GetPageBuffer().GetPointCount())
				{
					current = geometry.GetPageBuffer()[i];
				}
			}
			previous = current;
		}
		// The last figure is closed by repeating its start point, then added if it is not empty.
		if (startPoint != null && figure.GetElements().Count > 0)
		{
			figure.GetElements().Add(new PointPath(new float[] { startPoint.GetCurrentX(), (float)num * startPoint.GetCurrentY() }));
		}
		if (figure.GetElements().Count > 0)
		{
			AddFigure(figure, path);
		}
		return path;
	}

	/// <summary>
	/// Returns the old start and, for a non-null point, makes that point the new start and marks it
	/// selected.
	/// </summary>
	private TextCursor SwapStartPoint(TextCursor point)
	{
		TextCursor previousStart = startPoint;
		if (point != null)
		{
			startPoint = point;
			startPoint.SetSelected(true);
		}
		return previousStart;
	}

	private static void AddFigure(PathFigure figure, PathBuilder provider)
	{
		figure.SetClosed(true);
		provider.Segments().Add(figure);
	}
}
