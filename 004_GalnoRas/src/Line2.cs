using System;
using System.Drawing;

internal partial class Line2
{
	// Fields
	private float slope;
	private float intercept;
	private bool isVertical;
	
	
	// Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="Line2" /> class.
	/// </summary>
	/// <param name="p1">The p1.</param>
	/// <param name="p2">The p2.</param>
	public Line2(PointF p1, PointF p2)
	{
		// A vertical line has no finite slope, so it is flagged and its intercept holds its x
		// position.
		if (GeometryHelpers.AreApproximatelyEqual(p1.X, p2.X))
		{
			this.isVertical = true;
			this.SetIntercept(p1.X);
		}
		else
		{
			// For p1 (0, 1) and p2 (2, 5) the slope is 4 / 2 = 2 and the intercept is 1 - 2 * 0 =
			// 1.
			this.SetSlope((p1.Y - p2.Y) / (p1.X - p2.X));
			this.SetIntercept(p1.Y - (this.GetSlope() * p1.X));
		}
	}
	
	
	// Methods
	/// <summary>
	/// Gets y for specified x value
	/// </summary>
	/// <param name="x">X value.</param>
	/// <returns>Y value.</returns>
	public float ValueAt(float x)
	{
		if (!this.IsVertical())
			{
				return ((this.GetSlope() * x) + this.GetIntercept());
			}
		return this.GetIntercept();
	}
	
	/// <summary>
	/// Determines whether line lies under specified point.
	/// </summary>
	/// <param name="pt">Point in question.</param>
	/// <returns>
	/// 	<c>true</c> if line is under the given point; otherwise, <c>false</c>.
	/// </returns>
	public bool IsPointAbove(PointF pt)
	{
		if (!this.IsVertical())
			{
				return (this.ValueAt(pt.X) < pt.Y);
			}
		// For a vertical line, "above" means the point lies to the right of it.
		return (this.GetIntercept() < pt.X);
	}
	
	/// <summary>
	/// Creates another line and moves it down at distance d. 
	/// </summary>
	/// <param name="distance">Distance</param>
	/// <returns></returns>
	public Line2 OffsetBy(float distance)
	{
		float d;
		// A vertical line also takes this branch, since its slope is 0, and moves its x position
		// by the plain distance. A sloped line's intercept shifts by distance / cos(atan(slope)),
		// so the gap measured across the two lines equals distance. For slope 1 and distance 1 the
		// shift is about 1.414.
		if (this.GetSlope() == 0f)
			d = distance;
		else // compute d
		{
			float cos_phi = (float)Math.Abs(Math.Cos(Math.Atan(this.GetSlope())));
			d = distance / cos_phi;
		}
		Line2 line = new Line2();
		line.isVertical = this.IsVertical();
		line.SetSlope(this.GetSlope());
		line.SetIntercept(this.GetIntercept() + d);
		return line;
	}
	
	/// <summary>
	/// Gets the perpendicular to this line, which passes through the given point.
	/// </summary>
	/// <param name="p">The p.</param>
	/// <returns>Line.</returns>
	public Line2 Perpendicular(PointF p)
	{
		return this.PerpendicularThrough(p, false);
	}
	
	/// <summary>
	/// Gets the perpendicular to this line, which passes through the given point.
	/// </summary>
	/// <param name="p">The p.</param>
	/// <param name="checkPointLies">if set to <c>true</c> checks whether point lies on line.</param>
	/// <returns>Line or null if asked to check point and point lies outside of line.</returns>
	public Line2 PerpendicularThrough(PointF p, bool checkPointLies)
	{
		Line2 line = new Line2();
		if (this.IsVertical())
		{
			if (checkPointLies && !GeometryHelpers.AreApproximatelyEqual(p.X, this.GetIntercept()))
				return null;
			// Points p and one unit to its right give the horizontal line y = p.Y.
			return new Line2(p, new PointF(p.X + 1f, p.Y));
		}
		if (this.GetSlope() == 0f)
		{
			if (checkPointLies && !GeometryHelpers.AreApproximatelyEqual(p.Y, this.GetIntercept()))
				return null;
			line.isVertical = true;
			line.SetIntercept(p.X);
			return line;
		}
		if (checkPointLies && !GeometryHelpers.AreApproximatelyEqual(this.ValueAt(p.X), p.Y))
			return null;
		line.SetSlope(-1f / this.GetSlope());
		// The intercept is chosen so that the result passes through p.
		line.SetIntercept(p.Y - (line.GetSlope() * p.X));
		return line;
	}
	
	/// <summary>
	/// Gets the parallel to this line, which passes through the given point.
	/// </summary>
	/// <param name="p">The p.</param>
	/// <returns>Line.</returns>
	public Line2 ParallelThrough(PointF p)
	{
		Line2 line = new Line2();
		if (this.IsVertical())
		{
			line.isVertical = true;
			line.SetIntercept(p.X);
			return line;
		}
		line.SetSlope(this.GetSlope());
		line.SetIntercept(p.Y - (this.GetSlope() * p.X));
		return line;
	}
	
	/// <summary>
	/// Determines whether line contains given point.
	/// </summary>
	/// <param name="p">The point in question.</param>
	/// <returns>
	/// 	<c>true</c> if line contains specified point; otherwise, <c>false</c> .
	/// </returns>
	public bool Contains(PointF p)
	{
		if (this.IsVertical())
			return GeometryHelpers.AreApproximatelyEqual(p.X, this.GetIntercept());
		return (Math.Abs(p.Y - this.ValueAt(p.X)) < 0.01);
	}
	
	public void OffsetPoint(PointF point, float distance, PointF[] result)
	{
		this.TryOffsetPoint(point, distance, result, false);
	}
	
	public bool TryOffsetPoint(PointF point, float distance, PointF[] result, bool checkPointLies)
	{
        float x1;
        float y1;
		if (checkPointLies && !this.Contains(point))
		{
			return false;
		}
		if (this.IsVertical())
		{
			result[0] = new PointF(point.X, point.Y + distance);
            return true;
		}
		// The flip makes a positive distance raise y on any sloped line. Slope 1 and distance 2
		// move the point by about (1.414, 1.414). result needs at least one element.
		if (this.GetSlope() < 0.0)
		{
			distance *= -1;
		}
		double alpha = Math.Atan(this.GetSlope());
		x1 = (float) ((Math.Cos(alpha) * distance) + point.X);
		y1 = (float) ((Math.Sin(alpha) * distance) + point.Y);
		result[0] = new PointF(x1, y1);
		return true;
	}
	
	// Static methods
	/// <summary>
	/// Determines whether the specified lines are parallel or coincident.
	/// </summary>
	public static bool IsCoincident(Line2 l1, Line2 l2)
	{
		// Intercepts are not compared, so distinct parallel lines also count. One vertical line
		// and one sloped line never do.
		if (l1.IsVertical() && l2.IsVertical())
			return true;
		return GeometryHelpers.AreApproximatelyEqual(l1.GetSlope(), l2.GetSlope()) && !l1.IsVertical() && !l2.IsVertical();
	}
	
	/// <summary>
	/// Calculates intersection point of the specified lines.
	/// Call the IsCoincident method to ensure that the line intersect.
	/// Line can intersect in one point only and line does not have inclination = 90 degrees.
	/// </summary>
	/// <param name="l1">First line.</param>
	/// <param name="l2">Second line.</param>
	/// <param name="result">Receives the intersection point.</param>
	public static void Intersect(Line2 l1, Line2 l2, PointF[] result)
	{
		TryIntersect(l1, l2, result, false);
	}
	
	public static bool TryIntersect(Line2 l1, Line2 l2, PointF[] result, bool checkParallel)
	{
		float x1, y1;
		if ((checkParallel && IsCoincident(l1, l2)))
			return false;
		if (l1.IsVertical())
		{
			x1 = l1.GetIntercept();
			y1 = l2.ValueAt(x1);
		}
		else if (l2.IsVertical())
		{
			x1 = l2.GetIntercept();
			y1 = l1.ValueAt(x1);
		}
		else
		{
			// With y = 2x + 1 and y = -x + 4, x = 3 / 3 = 1 and y = 3. Equal slopes give an
			// infinite or NaN x rather than an exception.
			x1 = ((l2.GetIntercept() - l1.GetIntercept()) / (l1.GetSlope() - l2.GetSlope()));
			y1 = (l1.GetSlope() * x1) + l1.GetIntercept();
		}
		result[0] = new PointF(x1, y1);
		return true;
	}
	
	public static bool CanIntersect(Line2 l1, Line2 l2, PointF[] result)
	{
		// Slopes are compared exactly here, not with the tolerance that IsCoincident uses.
		if (((l1.IsVertical() && l2.IsVertical()) || (!l1.IsVertical() && !l2.IsVertical() && l1.GetSlope() == l2.GetSlope())))
			return false;
		return TryIntersect(l1, l2, result, false);
	}

    public static Line2 CreateFromPoint(PointF point, bool horizontal)
    {
        var x = point.X;
        // The second point is one unit to the right for a horizontal line, or one unit up for a
        // vertical line at point.X.
        var x1 = horizontal ? 1 : 0;
        var y = point.Y;
        var y1 = !horizontal ? 1 : 0;

        return new Line2(point, new PointF(x + x1, y + y1));
    }

	// Properties
	/// <summary>
	/// Inclination
	/// </summary>
	public float GetSlope()
	{
		return this.slope;
	}
	
	public void SetSlope(float value)
	{
		this.slope = value;
	}
	
	/// <summary>
	///  Gets or sets line parameter = y of (0,y).
	/// </summary>
	/// <value>The line parameter.</value>
	public float GetIntercept()
	{
		return this.intercept;
	}
	
	/// <summary>
	/// Sets the line parameter.
	/// </summary>
	/// <param name="value">The val.</param>
	public void SetIntercept(float value)
	{
		this.intercept = value;
	}
	
	/// <summary>
	///  Gets a value indicating whether this line is vertical.
	/// </summary>
	/// <value><c>true</c> if this line is vertical; otherwise, <c>false</c>.</value>
	public bool IsVertical()
	{
		return this.isVertical;
	}
}
