/*
 * Flattens a quadratic curve given as start, control and end points into a polyline by recursive
 * midpoint subdivision. Initialize turns the scale into a squared distance tolerance once, so
 * SetScale must come before it. It then records the start point, the points Subdivide keeps, and
 * the end point, which BuildGeometry and GetSegments read afterward.
 */
using System;
using System.Collections.Generic;

internal sealed class CurveFlattener2
{
	private double scale;
	/// <summary>
	/// Stored squared as (0.5 / scale)^2, so scale 1 gives 0.25, a half-unit limit on the control
	/// point's distance from the chord.
	/// </summary>
	private double distanceTolerance;
	/// <summary>
	/// The default of zero, or any value below 0.01, turns the angle test off, leaving distance as
	/// the only test.
	/// </summary>
	private double angleTolerance;
	private List<DoublePoint2> points;

	public CurveFlattener2()
	{
		this.points = new List<DoublePoint2>();
		this.scale = 1.0;
		this.angleTolerance = 0.0;
	}

	public CurveFlattener2(double startX, double startY, double controlX, double controlY, double endX, double endY)
	{
		this.points = new List<DoublePoint2>();
		this.scale = 1.0;
		this.angleTolerance = 0.0;
		this.Initialize(startX, startY, controlX, controlY, endX, endY);
	}

	public Vector22[] GetSegments()
	{
		return this.points.ConvertAll<Vector22>(delegate(DoublePoint2 point)
		{
			return point.ToFloatPoint();
		}).ToArray();
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public double GetAngleTolerance()
	{
		return this.angleTolerance;
	}

	public void SetAngleTolerance(double value)
	{
		this.angleTolerance = value;
	}

	public void Clear()
	{
		this.points.Clear();
	}

	public void Initialize(double startX, double startY, double controlX, double controlY, double endX, double endY)
	{
		this.points.Clear();
		this.distanceTolerance = 0.5 / this.scale;
		this.distanceTolerance *= this.distanceTolerance;
		this.AddCurve(startX, startY, controlX, controlY, endX, endY);
	}

	/// <summary>
	/// Passes the first point to blxj and each later point to blxk; before Initialize the list is
	/// empty and points[0] throws ArgumentOutOfRangeException.
	/// </summary>
	public PathGeometry2 BuildGeometry()
	{
		PathGeometry2 geometry = new PathGeometry2();
		geometry.blxj(this.points[0].ToFloatPoint());
		for (int i = 1; i < this.points.Count; i++)
		{
			geometry.blxk(this.points[i].ToFloatPoint());
		}
		return geometry;
	}

	private void AddCurve(double startX, double startY, double controlX, double controlY, double endX, double endY)
	{
		this.points.Add(new DoublePoint2(startX, startY));
		this.Subdivide(startX, startY, controlX, controlY, endX, endY, 0);
		this.points.Add(new DoublePoint2(endX, endY));
	}

	/// <summary>
	/// Splits at t = 0.5: x12 and x23 are the leg midpoints and x123 is the curve point between
	/// them. The absolute cross product equals the chord length times the control point's distance
	/// from the chord. Its square compared with tolerance times the squared chord length therefore
	/// tests that distance. Beyond level 32 nothing is added.
	/// </summary>
	private void Subdivide(double x1, double y1, double x2, double y2, double x3, double y3, int level)
	{
		if (level <= 32)
		{
			double x12 = (x1 + x2) / 2.0;
			double y12 = (y1 + y2) / 2.0;
			double x23 = (x2 + x3) / 2.0;
			double y23 = (y2 + y3) / 2.0;
			double x123 = (x12 + x23) / 2.0;
			double y123 = (y12 + y23) / 2.0;
			double dx = x3 - x1;
			double dy = y3 - y1;
			double distance = Math.Abs((x2 - x3) * dy - (y2 - y3) * dx);
			if (distance > 1E-30)
			{
				if (distance * distance <= this.distanceTolerance * (dx * dx + dy * dy))
				{
					if (this.angleTolerance < 0.01)
					{
						this.points.Add(new DoublePoint2(x123, y123));
						return;
					}
					// Angle between the two control legs, folded into 0 to pi; directions 0.1 and
					// 6.2 radians differ by 6.1, which folds to about 0.18.
					double angle = Math.Abs(Math.Atan2(y3 - y2, x3 - x2) - Math.Atan2(y2 - y1, x2 - x1));
					if (angle >= 3.1415926535897931)
					{
						angle = 6.2831853071795862 - angle;
					}
					if (angle < this.angleTolerance)
					{
						this.points.Add(new DoublePoint2(x123, y123));
						return;
					}
				}
			}
			else
			{
				// Collinear case: a control projection strictly inside (0, 1) adds nothing.
				// Otherwise the squared distance to the start (at most 0, or a zero-length chord)
				// or to the end (at least 1) is compared with the tolerance, and the control point
				// is kept if it is close enough.
				double lengthSquared = dx * dx + dy * dy;
				if (lengthSquared == 0.0)
				{
					distance = CurveFlattener2.DistanceSquared(x1, y1, x2, y2);
				}
				else
				{
					distance = ((x2 - x1) * dx + (y2 - y1) * dy) / lengthSquared;
					if (distance > 0.0 && distance < 1.0)
					{
						return;
					}
					if (distance <= 0.0)
					{
						distance = CurveFlattener2.DistanceSquared(x2, y2, x1, y1);
					}
					else if (distance >= 1.0)
					{
						distance = CurveFlattener2.DistanceSquared(x2, y2, x3, y3);
					}
					else
					{
						distance = CurveFlattener2.DistanceSquared(x2, y2, x1 + distance * dx, y1 + distance * dy);
					}
				}
				if (distance < this.distanceTolerance)
				{
					this.points.Add(new DoublePoint2(x2, y2));
					return;
				}
			}
			// The first half recurses first, so points are appended from start to end.
			this.Subdivide(x1, y1, x12, y12, x123, y123, level + 1);
			this.Subdivide(x123, y123, x23, y23, x3, y3, level + 1);
		}
	}

	private static double DistanceSquared(double x1, double y1, double x2, double y2)
	{
		double dx = x2 - x1;
		double dy = y2 - y1;
		return dx * dx + dy * dy;
	}
}
