/*
 * Holds a four-point GraphicsPath and both draws it and tests whether a point lies inside it. The
 * constructor builds the path from the four corners and a shared point-type table. Draw fills the
 * path with a shaded or given brush, then strokes its four edges. Contains runs an even-odd
 * crossing test over the path's points. Each instance owns its path and releases it in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A four-point outline that can be drawn and hit-tested.
/// </summary>
internal sealed class CurveShape : IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	bool _isDisposed;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	GraphicsPath _graphicsPath = new GraphicsPath();
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	static byte[] _pathTypes;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CurveShape Default;

	protected CurveShape()
	{
	}

	/// <summary>
	/// Creates a CurveShape.
	/// </summary>
	public CurveShape(PointF ULPoint, PointF URPoint, PointF LLPoint, PointF LRPoint, bool close)
	{
		// The shared type table is cloned so that setting the close flag for one shape leaves the
		// table unchanged for other shapes.
		byte[] bytes = (byte[])_pathTypes.Clone();
		if (close)
		{
			// 0x80 is the GDI+ close-subpath flag; setting it on the fourth point closes the
			// figure.
			bytes[3] |= 0x80;
		}

		// Releases the empty path made by the field initializer before it is replaced.
		_graphicsPath.Dispose();
		_graphicsPath = new GraphicsPath(new PointF[] {ULPoint, URPoint, LLPoint, LRPoint}, bytes);
	}

	public void Dispose()
	{
		DisposeCore(true);
		GC.SuppressFinalize(this);
	}

	protected void DisposeCore(bool isDisposing)
	{
		// The flag turns every Dispose call after the first into a no-op.
		if (!_isDisposed)
		{
			if (isDisposing)
			{
				_graphicsPath.Dispose();
			}
			_isDisposed = true;
		}
	}

	/// <summary>
	/// Fills and outlines the path according to the given data point.
	/// </summary>
	public void Draw(Canvas context, OutlinePen borderPen, Brush borderBrush, DataPoint2 info)
	{
		if (info == null || _graphicsPath.PointCount == 0)
		{
			return;
		}
		Brush shadedBrush = null;
		if (info.GetForeShading().IsShaded())
		{
			// The shaded brush takes the place of the caller's brush for the fill and is disposed
			// right after it, so this method does not dispose the caller's brush.
			borderBrush = shadedBrush = BrushFactory.CreateShadedBrush(info.GetForeShading(), ImageTextHelper.GetPathBounds(_graphicsPath), 0.5F);
		}
		if (info.GetForeShading().GetPattern() != 0)
		{
			context.FillPath(borderBrush, _graphicsPath);
		}
		if (shadedBrush != null)
		{
			shadedBrush.Dispose();
		}
		if (info.GetBackShading().IsVisible())
		{
			// The edges are stroked between consecutive path points and then back from the last
			// point to the first.
			PointF[] pathPoints = _graphicsPath.PathPoints;
			if (pathPoints.Length >= 4)
			{
				context.DrawLine(borderPen, pathPoints[0], pathPoints[1]);
				context.DrawLine(borderPen, pathPoints[1], pathPoints[2]);
				context.DrawLine(borderPen, pathPoints[2], pathPoints[3]);
				context.DrawLine(borderPen, pathPoints[3], pathPoints[0]);
			}
		}
	}

	public bool Contains(PointF location)
	{
		int pointCount = _graphicsPath.PointCount;
		PointF[] pathPoints = _graphicsPath.PathPoints;
		if (pointCount == 0 || pathPoints.Length == 0)
		{
			return false;
		}
		return IsInsidePolygon(location, pathPoints);
	}

	public static bool IsInsidePolygon(PointF loc, PointF[] pathPoints)
	{
		int crossCounts = 0;
		for (int i = 1; i < pathPoints.Length; i++)
		{
			if (Crosses(loc, pathPoints[i], pathPoints[i - 1]))
			{
				crossCounts++;
			}
		}
		if (Crosses(loc, pathPoints[ pathPoints.Length - 1], pathPoints[ 0]))
		{
			crossCounts++;
		}
		// For the square (0,0),(2,0),(2,2),(0,2) and loc (1,1), only the bottom edge (y 0) and the
		// top edge (y 2) straddle x=1. Only the top edge lies above y=1, so the count is 1, which
		// is odd, so the point is inside.
		return (crossCounts%2) != 0;
	}

	static bool Crosses(PointF loc, PointF curr, PointF prev)
	{
		float x1 = prev.X;
		float y1 = prev.Y;
		float x2 = curr.X;
		float y2 = curr.Y;

		// Only edges that straddle the vertical line through loc are counted. One end is at or
		// right of loc.X and the other is left of it, so x1 differs from x2 and the slope division
		// cannot divide by zero.
		if ((x1 >= loc.X && x2 < loc.X) || (x1 < loc.X && x2 >= loc.X))
		{
			return ((y1 - y2)/(x1 - x2))*(loc.X - x2) + y2 > loc.Y;
		}
		return false;
	}
}
