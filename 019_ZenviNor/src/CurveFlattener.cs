/*
 * Turns one cubic Bézier curve into a polyline. Reset clears the point list, derives the squared
 * distance tolerance from scale, and calls Flatten. Flatten adds the start point, subdivides
 * recursively at t = 0.5, and then adds the end point. Subdivide stops at a piece once its control
 * points lie close enough to the chord, and can also apply angle tests. GetPoints and ToGeometry
 * read the shared list, so settings changed through the setters only take effect at the next
 * Reset.
 */
using System;
using System.Collections.Generic;

#nullable disable
internal sealed class CurveFlattener
{
	/// <summary>
	/// The distance tolerance is (0.5/scale)². For example, scale 1 gives 0.25 and scale 2 gives
	/// 0.0625.
	/// </summary>
	private double scale;
	private double distanceToleranceSquare;
	/// <summary>
	/// This is compared with differences of Atan2 results, so it is in radians. Values below 0.01
	/// skip the angle checks and add the midpoint of the two control points instead.
	/// </summary>
	private double angleTolerance;
	/// <summary>
	/// Zero turns off the per-corner angle limit.
	/// </summary>
	private double maxAngle;

	private List<DoublePoint2> points;

	public CurveFlattener()
	{
		points = new List<DoublePoint2>();
		scale = 1;
		angleTolerance = 0;
		maxAngle = 0;
	}

	/// <summary>
	/// The curve is flattened at once using scale 1, so the setters need a later Reset to have any
	/// effect.
	/// </summary>
	public CurveFlattener(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
	{
		points = new List<DoublePoint2>();
		scale = 1;
		angleTolerance = 0;
		maxAngle = 0;
		Reset(x1, y1, x2, y2, x3, y3, x4, y4);
	}

	public Vector22[] GetPoints()
	{
		return points.ConvertAll((DoublePoint2 point) => point.ToFloatPoint()).ToArray();
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public double GetAngleTolerance()
	{
		return angleTolerance;
	}

	public void SetAngleTolerance(double value)
	{
		angleTolerance = value;
	}

	public double GetMaxAngle()
	{
		return maxAngle;
	}

	public void SetMaxAngle(double value)
	{
		maxAngle = value;
	}

	public void Clear()
	{
		points.Clear();
	}

	public void Reset(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
	{
		points.Clear();
		distanceToleranceSquare = 0.5 / scale;
		distanceToleranceSquare *= distanceToleranceSquare;
		Flatten(x1, y1, x2, y2, x3, y3, x4, y4);
	}

	public PathGeometry2 ToGeometry()
	{
		PathGeometry2 geometry = new PathGeometry2();
		// The list must not be empty; after Clear, or with the default constructor and no Reset,
		// points[0] throws.
		geometry.blxj(points[0].ToFloatPoint());
		for (int i = 1; i < points.Count; i++)
		{
			geometry.blxk(points[i].ToFloatPoint());
		}
		return geometry;
	}

	private void Flatten(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
	{
		// Interior points are added in curve order because each subdivision handles its left half
		// before its right half.
		points.Add(new DoublePoint2(x1, y1));
		Subdivide(x1, y1, x2, y2, x3, y3, x4, y4, 0);
		points.Add(new DoublePoint2(x4, y4));
	}

	private void Subdivide(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
	{
		// Below 32 levels of nesting, a piece adds no points.
		if (level > 32)
		{
			return;
		}
		// de Casteljau midpoints: (x1234,y1234) is the curve point at t = 0.5. The left half is
		// 1,12,123,1234 and the right half is 1234,234,34,4.
		double x12 = (x1 + x2) / 2;
		double y12 = (y1 + y2) / 2;
		double x23 = (x2 + x3) / 2;
		double y23 = (y2 + y3) / 2;
		double x34 = (x3 + x4) / 2;
		double y34 = (y3 + y4) / 2;
		double x123 = (x12 + x23) / 2;
		double y123 = (y12 + y23) / 2;
		double x234 = (x23 + x34) / 2;
		double y234 = (y23 + y34) / 2;
		double x1234 = (x123 + x234) / 2;
		double y1234 = (y123 + y234) / 2;
		double dx = x4 - x1;
		double dy = y4 - y1;
		// d2 and d3 are cross products: each control point's distance from the chord 1–4,
		// multiplied by the chord's length.
		double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
		double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
		double angle1;
		double angle2;
		double factor;
		double delta;
		// Case bits: 2 means control point 2 is off the chord, 1 means control point 3 is off it.
		// Case 0 is collinear and case 3 means both are off.
		int caseIndex = 0;
		if (d2 > 1E-30)
		{
			caseIndex = 2;
		}
		if (d3 > 1E-30)
		{
			caseIndex++;
		}
		switch (caseIndex)
		{
			case 0:
				factor = dx * dx + dy * dy;
				if (factor == 0.0)
				{
					d2 = SquaredDistance(x1, y1, x2, y2);
					d3 = SquaredDistance(x4, y4, x3, y3);
				}
				else
				{
					// In the collinear case the control points are projected onto the chord as
					// parameters. For example, a chord from (0,0) to (10,0) with a control point
					// at (3,0) gives 30/100 = 0.3. If both parameters lie strictly inside (0,1)
					// the piece is straight and no point is added.
					factor = 1 / factor;
					angle1 = x2 - x1;
					delta = y2 - y1;
					d2 = factor * (angle1 * dx + delta * dy);
					angle1 = x3 - x1;
					delta = y3 - y1;
					d3 = factor * (angle1 * dx + delta * dy);
					if (d2 > 0.0 && d2 < 1.0 && d3 > 0.0 && d3 < 1.0)
					{
						return;
					}
					if (d2 <= 0.0)
					{
						d2 = SquaredDistance(x2, y2, x1, y1);
					}
					else if (d2 >= 1.0)
					{
						d2 = SquaredDistance(x2, y2, x4, y4);
					}
					else
					{
						d2 = SquaredDistance(x2, y2, x1 + d2 * dx, y1 + d2 * dy);
					}
					if (d3 <= 0.0)
					{
						d3 = SquaredDistance(x3, y3, x1, y1);
					}
					else if (d3 >= 1.0)
					{
						d3 = SquaredDistance(x3, y3, x4, y4);
					}
					else
					{
						d3 = SquaredDistance(x3, y3, x1 + d3 * dx, y1 + d3 * dy);
					}
				}
				// Only the control point farther from the line is tested, and it is kept if it
				// lies within tolerance.
				if (d2 > d3)
				{
					if (d2 < distanceToleranceSquare)
					{
						points.Add(new DoublePoint2(x2, y2));
						return;
					}
				}
				else if (d3 < distanceToleranceSquare)
				{
					points.Add(new DoublePoint2(x3, y3));
					return;
				}
				break;
			case 1:
				// This divides the cross product by the chord length squared to get the squared
				// distance. For example, with chord 10 and tolerance 0.25 it passes when d3 ≤ 5,
				// that is, at a distance of at most 0.5.
				if (d3 * d3 <= distanceToleranceSquare * (dx * dx + dy * dy))
				{
					if (angleTolerance < 0.01)
					{
						points.Add(new DoublePoint2(x23, y23));
						return;
					}
					// The turn between segments 2–3 and 3–4, folded into the range [0, π].
					angle1 = Math.Abs(Math.Atan2(y4 - y3, x4 - x3) - Math.Atan2(y3 - y2, x3 - x2));
					if (angle1 >= Math.PI)
					{
						angle1 = Math.PI * 2 - angle1;
					}
					if (angle1 < angleTolerance)
					{
						points.Add(new DoublePoint2(x2, y2));
						points.Add(new DoublePoint2(x3, y3));
						return;
					}
					// A sharp corner ends this piece at the control point instead of subdividing
					// further.
					if (maxAngle != 0.0 && angle1 > maxAngle)
					{
						points.Add(new DoublePoint2(x3, y3));
						return;
					}
				}
				break;
			case 2:
				if (d2 * d2 <= distanceToleranceSquare * (dx * dx + dy * dy))
				{
					if (angleTolerance < 0.01)
					{
						points.Add(new DoublePoint2(x23, y23));
						return;
					}
					angle1 = Math.Abs(Math.Atan2(y3 - y2, x3 - x2) - Math.Atan2(y2 - y1, x2 - x1));
					if (angle1 >= Math.PI)
					{
						angle1 = Math.PI * 2 - angle1;
					}
					if (angle1 < angleTolerance)
					{
						points.Add(new DoublePoint2(x2, y2));
						points.Add(new DoublePoint2(x3, y3));
						return;
					}
					if (maxAngle != 0.0 && angle1 > maxAngle)
					{
						points.Add(new DoublePoint2(x2, y2));
						return;
					}
				}
				break;
			case 3:
				if ((d2 + d3) * (d2 + d3) <= distanceToleranceSquare * (dx * dx + dy * dy))
				{
					if (angleTolerance < 0.01)
					{
						points.Add(new DoublePoint2(x23, y23));
						return;
					}
					factor = Math.Atan2(y3 - y2, x3 - x2);
					angle1 = Math.Abs(factor - Math.Atan2(y2 - y1, x2 - x1));
					angle2 = Math.Abs(Math.Atan2(y4 - y3, x4 - x3) - factor);
					if (angle1 >= Math.PI)
					{
						angle1 = Math.PI * 2 - angle1;
					}
					if (angle2 >= Math.PI)
					{
						angle2 = Math.PI * 2 - angle2;
					}
					// If the summed turn at both control points is small, one midpoint stands for
					// the whole piece.
					if (angle1 + angle2 < angleTolerance)
					{
						points.Add(new DoublePoint2(x23, y23));
						return;
					}
					if (maxAngle != 0.0)
					{
						if (angle1 > maxAngle)
						{
							points.Add(new DoublePoint2(x2, y2));
							return;
						}
						if (angle2 > maxAngle)
						{
							points.Add(new DoublePoint2(x3, y3));
							return;
						}
					}
				}
				break;
			default:
				throw new InvalidOperationException(ResourceStrings2.GetString(-922953506));
		}
		// No test ended this piece, so both halves are refined at the next depth.
		Subdivide(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
		Subdivide(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
	}

	private static double SquaredDistance(double x1, double y1, double x2, double y2)
	{
		double dx = x2 - x1;
		double dy = y2 - y1;
		return dx * dx + dy * dy;
	}
}
