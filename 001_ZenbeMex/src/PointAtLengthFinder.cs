using System.Drawing;

/// <summary>
/// A utility class which calculates the point which is at the given distance away from the
/// start while iterating through a path.
/// </summary>
internal sealed class PointAtLengthFinder : MeasureVisitor
{
	private readonly float targetLength;
	private bool found;
	private PointF result = PointF.Empty;

	/// <summary>
	/// A constructor for PointAtLengthFinder objects.
	/// </summary>
	/// <param name="length">The length from the start of the path to the point to calculate.</param>
	private PointAtLengthFinder(float length)
	{
		targetLength = length;
	}

	/// <summary>
	/// A static method which accepts a path and length and calculates the point at the specified distance from
	/// the start of the given path.
	/// </summary>
	/// <returns>The point calculated at the given distance from the start of the path.</returns>
	public static PointF PointAtLength(PathFigure figure, float length)
	{
		PointAtLengthFinder finder = new PointAtLengthFinder(length);
		TreeWalker.acoa(figure, finder);

		// When the target is beyond the whole figure, no segment triggers and PointF.Empty (0,0)
		// is returned.
		return finder.result;
	}

	/// <summary>
	/// Calculates the point at the given length between the two points.
	/// </summary>
	/// <param name="start">The starting point of the line.</param>
	/// <param name="end">The ending point of the line.</param>
	/// <returns>The boolean indicating whether or not we should continue iterating.</returns>
	public override bool VisitLine(PointF start, PointF end)
	{
		base.VisitLine(start, end);

		// If the accumulated length reaches the target length then calculate the point at the given length
		// and store it in the destination. 
		if (bqyp() >= targetLength)
		{
			// With bqyp() at 10, bqyq() at 4 and a target of 8, the offset from start is 4 - (10 -
			// 8) = 2. Returning false stops the walk at the first segment that reaches the target.
			result = GeometryHelper2.OffsetTowardPoint(start, end, bqyq() - (bqyp() - targetLength));
			found = true;
			return false;
		}

		return true;
	}

	/// <summary>
	/// Calculates the point at the given length along the curve.
	/// </summary>
	/// <param name="start">The starting point of the curve.</param>
	/// <param name="control1">The first control point of a Bézier curve.</param>
	/// <param name="control2">The second control point of a Bézier curve.</param>
	/// <param name="end">The ending point of the curve.</param>
	/// <returns>The boolean indicating whether or not we should continue iterating.</returns>
	public override bool VisitCurve(PointF start, PointF control1, PointF control2, PointF end)
	{
		base.VisitCurve(start, control1, control2, end);

		// If the accumulated length reaches the target length then calculate the point at the given length
		// and store it in the destination. 
		if (bqyp() >= targetLength)
		{
			// Using the same numbers, the fraction is (4 - 2) / 4 = 0.5. It is passed as the
			// Bézier parameter.
			float fraction = (bqyq() - (bqyp() - targetLength)) / bqyq();
			result = GeometryHelper2.EvaluateCubicBezier(start, control1, control2, end, fraction);
			found = true;
			return false;
		}

		return true;
	}
}
