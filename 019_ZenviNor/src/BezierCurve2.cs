/*
 * Represents a cubic Bézier curve by four mutable points and evaluates, splits, bounds and
 * measures it. GetPoint and GetTangent give the Bernstein position and derivative at a parameter
 * t. SplitAtInto and GetSegment build new control points from those two values. SplitMidpoint and
 * ComputeLengthRecursive share the same halving arithmetic. The length routine halves the curve
 * into one reused scratch curve until its control polygon nearly matches its chord. The split
 * methods write into the point objects the target curves already hold, so every target must
 * already have all four points.
 */
using System;

internal sealed partial class BezierCurve2 : GeometryMath2
{
	public BezierCurve2(Offset2D startPoint, Offset2D controlPoint1, Offset2D controlPoint2, Offset2D endPoint)
	{
		this.StartPoint = startPoint;
		this.ControlPoint1 = controlPoint1;
		this.ControlPoint2 = controlPoint2;
		this.EndPoint = endPoint;
	}

	public BezierCurve2(float startX, float startY, float control1X, float control1Y, float control2X, float control2Y, float endX, float endY)
	{
		this.StartPoint = new Offset2D(startX, startY);
		this.ControlPoint1 = new Offset2D(control1X, control1Y);
		this.ControlPoint2 = new Offset2D(control2X, control2Y);
		this.EndPoint = new Offset2D(endX, endY);
	}

	/// <summary>
	/// Copies each point into a new Offset2D, so the clone shares no point objects with this curve,
	/// and SetX/SetY on one does not reach the other.
	/// </summary>
	public object Clone()
	{
		return new BezierCurve2(new Offset2D(this.StartPoint.GetX(), this.StartPoint.GetY()), new Offset2D(this.ControlPoint1.GetX(), this.ControlPoint1.GetY()), new Offset2D(this.ControlPoint2.GetX(), this.ControlPoint2.GetY()), new Offset2D(this.EndPoint.GetX(), this.EndPoint.GetY()));
	}

	/// <summary>
	/// Swaps the start with the end and the first control point with the second. The result traces
	/// the same shape with t replaced by 1 - t. Points are copied as in Clone.
	/// </summary>
	public IScalable Reverse()
	{
		return new BezierCurve2(new Offset2D(this.EndPoint.GetX(), this.EndPoint.GetY()), new Offset2D(this.ControlPoint2.GetX(), this.ControlPoint2.GetY()), new Offset2D(this.ControlPoint1.GetX(), this.ControlPoint1.GetY()), new Offset2D(this.StartPoint.GetX(), this.StartPoint.GetY()));
	}

	/// <summary>
	/// Each of the four extreme getters runs ComputeExtremes on one axis and reads slot 0 for the
	/// minimum or slot 1 for the maximum.
	/// </summary>
	public float GetMinX()
	{
		float[] range = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetX(), this.ControlPoint1.GetX(), this.ControlPoint2.GetX(), this.EndPoint.GetX(), range);
		return range[0];
	}

	public float GetMaxX()
	{
		float[] range = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetX(), this.ControlPoint1.GetX(), this.ControlPoint2.GetX(), this.EndPoint.GetX(), range);
		return range[1];
	}

	public float GetMinY()
	{
		float[] range = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetY(), this.ControlPoint1.GetY(), this.ControlPoint2.GetY(), this.EndPoint.GetY(), range);
		return range[0];
	}

	public float GetMaxY()
	{
		float[] range = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetY(), this.ControlPoint1.GetY(), this.ControlPoint2.GetY(), this.EndPoint.GetY(), range);
		return range[1];
	}

	/// <summary>
	/// Width and height are computed as maximum minus minimum on each axis, so neither is ever
	/// negative.
	/// </summary>
	public FloatRect GetBounds()
	{
		float[] array = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetX(), this.ControlPoint1.GetX(), this.ControlPoint2.GetX(), this.EndPoint.GetX(), array);
		float[] array2 = new float[2];
		BezierCurve2.ComputeExtremes(this.StartPoint.GetY(), this.ControlPoint1.GetY(), this.ControlPoint2.GetY(), this.EndPoint.GetY(), array2);
		return new FloatRect(array[0], array2[0], array[1] - array[0], array2[1] - array2[0]);
	}

	/// <summary>
	/// Bernstein form per axis: (1-t)^3 P0 + 3t(1-t)^2 P1 + 3t^2(1-t) P2 + t^3 P3. At t = 0 it
	/// gives StartPoint and at t = 1 it gives EndPoint. t is not clamped, so values outside 0..1
	/// extrapolate.
	/// </summary>
	public Offset2D GetPoint(float t)
	{
		return new Offset2D((1f - t) * (1f - t) * (1f - t) * this.StartPoint.GetX() + 3f * (t * (1f - t) * (1f - t) * this.ControlPoint1.GetX() + t * t * (1f - t) * this.ControlPoint2.GetX()) + t * t * t * this.EndPoint.GetX(), (1f - t) * (1f - t) * (1f - t) * this.StartPoint.GetY() + 3f * (t * (1f - t) * (1f - t) * this.ControlPoint1.GetY() + t * t * (1f - t) * this.ControlPoint2.GetY()) + t * t * t * this.EndPoint.GetY());
	}

	/// <summary>
	/// Derivative of GetPoint with respect to t: 3[(P1-P0)(1-t)^2 + 2(P2-P1)(1-t)t + (P3-P2)t^2].
	/// At t = 0 it is 3(P1-P0), and at t = 1 it is 3(P3-P2). The split and segment methods divide
	/// it by 3 to get control-point offsets.
	/// </summary>
	public Offset2D GetTangent(float t)
	{
		return new Offset2D(3f * ((this.ControlPoint1.GetX() - this.StartPoint.GetX()) * (1f - t) * (1f - t) + 2f * (this.ControlPoint2.GetX() - this.ControlPoint1.GetX()) * (1f - t) * t + (this.EndPoint.GetX() - this.ControlPoint2.GetX()) * t * t), 3f * ((this.ControlPoint1.GetY() - this.StartPoint.GetY()) * (1f - t) * (1f - t) + 2f * (this.ControlPoint2.GetY() - this.ControlPoint1.GetY()) * (1f - t) * t + (this.EndPoint.GetY() - this.ControlPoint2.GetY()) * t * t));
	}

	/// <summary>
	/// The as casts turn any argument that is not a BezierCurve2 into null, and that side is then
	/// skipped without error. If neither argument matches, nothing is written.
	/// </summary>
	public void Split(IScalable left, IScalable right)
	{
		BezierCurve2 leftCurve = left as BezierCurve2;
		BezierCurve2 rightCurve = right as BezierCurve2;
		this.SplitMidpoint(leftCurve, rightCurve);
	}

	/// <summary>
	/// Same casting rule as Split, but the cut is at t instead of 0.5.
	/// </summary>
	public void SplitAt(float t, IScalable left, IScalable right)
	{
		BezierCurve2 leftCurve = left as BezierCurve2;
		BezierCurve2 rightCurve = right as BezierCurve2;
		this.SplitAtInto(t, leftCurve, rightCurve);
	}

	/// <summary>
	/// Splits at t = 0.5 by the de Casteljau construction. Example: P0 (0,0), P1 (0,1), P2 (1,1),
	/// P3 (1,0) gives mid (0.5,0.75) and delta (0.25,0). Left becomes
	/// (0,0),(0,0.5),(0.25,0.75),(0.5,0.75) and right becomes (0.5,0.75),(0.75,0.75),(1,0.5),(1,0).
	/// </summary>
	public void SplitMidpoint(BezierCurve2 left, BezierCurve2 right)
	{
		if (left == null && right == null)
		{
			return;
		}
		// midX is GetPoint(0.5), that is (P0 + 3P1 + 3P2 + P3) / 8.
		float midX = (this.StartPoint.GetX() + 3f * (this.ControlPoint1.GetX() + this.ControlPoint2.GetX()) + this.EndPoint.GetX()) * 0.125f;
		float midY = (this.StartPoint.GetY() + 3f * (this.ControlPoint1.GetY() + this.ControlPoint2.GetY()) + this.EndPoint.GetY()) * 0.125f;
		// delta simplifies to (P3 + P2 - P1 - P0) / 8, which is GetTangent(0.5) / 6. That matches
		// the offset SplitAtInto uses at t = 0.5 (tangent * t / 3). Both mid and delta are
		// computed before any write to left or right.
		float deltaX = (this.ControlPoint1.GetX() - this.StartPoint.GetX() + 2f * (this.ControlPoint2.GetX() - this.ControlPoint1.GetX()) + (this.EndPoint.GetX() - this.ControlPoint2.GetX())) * 0.125f;
		float deltaY = (this.ControlPoint1.GetY() - this.StartPoint.GetY() + 2f * (this.ControlPoint2.GetY() - this.ControlPoint1.GetY()) + (this.EndPoint.GetY() - this.ControlPoint2.GetY())) * 0.125f;
		if (left != null)
		{
			left.StartPoint.SetX(this.StartPoint.GetX());
			left.StartPoint.SetY(this.StartPoint.GetY());
			left.ControlPoint1.SetX((this.ControlPoint1.GetX() + this.StartPoint.GetX()) * 0.5f);
			left.ControlPoint1.SetY((this.ControlPoint1.GetY() + this.StartPoint.GetY()) * 0.5f);
			left.ControlPoint2.SetX(midX - deltaX);
			left.ControlPoint2.SetY(midY - deltaY);
			left.EndPoint.SetX(midX);
			left.EndPoint.SetY(midY);
		}
		if (right != null)
		{
			right.StartPoint.SetX(midX);
			right.StartPoint.SetY(midY);
			right.ControlPoint1.SetX(midX + deltaX);
			right.ControlPoint1.SetY(midY + deltaY);
			right.ControlPoint2.SetX((this.EndPoint.GetX() + this.ControlPoint2.GetX()) * 0.5f);
			right.ControlPoint2.SetY((this.EndPoint.GetY() + this.ControlPoint2.GetY()) * 0.5f);
			right.EndPoint.SetX(this.EndPoint.GetX());
			right.EndPoint.SetY(this.EndPoint.GetY());
		}
	}

	/// <summary>
	/// General de Casteljau split at t. The outer control points are linear interpolations along
	/// the original first and last legs. The inner ones sit on the tangent line through
	/// GetPoint(t).
	/// </summary>
	public void SplitAtInto(float t, BezierCurve2 left, BezierCurve2 right)
	{
		if (left == null && right == null)
		{
			return;
		}
		Offset2D point = this.GetPoint(t);
		Offset2D tangent = this.GetTangent(t);
		if (left != null)
		{
			left.StartPoint.SetX(this.StartPoint.GetX());
			left.StartPoint.SetY(this.StartPoint.GetY());
			left.ControlPoint1.SetX(this.StartPoint.GetX() + (this.ControlPoint1.GetX() - this.StartPoint.GetX()) * t);
			left.ControlPoint1.SetY(this.StartPoint.GetY() + (this.ControlPoint1.GetY() - this.StartPoint.GetY()) * t);
			// The left half covers a parameter length of t, so its end derivative is tangent * t.
			// Its second control point therefore lies a third of that back from the split point.
			left.ControlPoint2.SetX(point.GetX() - tangent.GetX() * t / 3f);
			left.ControlPoint2.SetY(point.GetY() - tangent.GetY() * t / 3f);
			left.EndPoint.SetX(point.GetX());
			left.EndPoint.SetY(point.GetY());
		}
		if (right != null)
		{
			right.StartPoint.SetX(point.GetX());
			right.StartPoint.SetY(point.GetY());
			// The right half covers 1 - t, so its first control point lies tangent * (1 - t) / 3
			// ahead of the split point.
			right.ControlPoint1.SetX(point.GetX() + tangent.GetX() * (1f - t) / 3f);
			right.ControlPoint1.SetY(point.GetY() + tangent.GetY() * (1f - t) / 3f);
			right.ControlPoint2.SetX(this.EndPoint.GetX() + (this.ControlPoint2.GetX() - this.EndPoint.GetX()) * (1f - t));
			right.ControlPoint2.SetY(this.EndPoint.GetY() + (this.ControlPoint2.GetY() - this.EndPoint.GetY()) * (1f - t));
			right.EndPoint.SetX(this.EndPoint.GetX());
			right.EndPoint.SetY(this.EndPoint.GetY());
		}
	}

	/// <summary>
	/// Builds the sub-curve between two parameters from its end points and tangents. Mapping the
	/// new parameter s in 0..1 to t = from + s * span multiplies each derivative by span, so the
	/// control points sit span * tangent / 3 from each end. Example: from 0 to 1 gives span 1 and
	/// controlPoint1 = P0 + 3(P1 - P0) / 3 = P1, reproducing the curve. If to is less than from,
	/// span is negative and the segment runs backward.
	/// </summary>
	public IScalable GetSegment(float from, float to)
	{
		float span = to - from;
		Offset2D startPoint = this.GetPoint(from);
		Offset2D startTangent = this.GetTangent(from);
		Offset2D controlPoint1 = new Offset2D(startPoint.GetX() + span * startTangent.GetX() / 3f, startPoint.GetY() + span * startTangent.GetY() / 3f);
		Offset2D endPoint = this.GetPoint(to);
		Offset2D endTangent = this.GetTangent(to);
		Offset2D controlPoint2 = new Offset2D(endPoint.GetX() - span * endTangent.GetX() / 3f, endPoint.GetY() - span * endTangent.GetY() / 3f);
		return new BezierCurve2(startPoint, controlPoint1, controlPoint2, endPoint);
	}

	public float GetLength()
	{
		// The tolerance is relative, because ComputeLength scales it by the control polygon's
		// length.
		return this.ComputeLength(1E-06f);
	}

	/// <summary>
	/// Measures the three control-polygon legs once and turns the relative tolerance into an
	/// absolute error bound. It then hands the outer two legs to the recursion, which recomputes
	/// the middle leg itself. Example: legs of 1, 1 and 1 with tolerance 1E-06 give maxError 3E-06.
	/// </summary>
	public float ComputeLength(float tolerance)
	{
		float dx = this.ControlPoint1.GetX() - this.StartPoint.GetX();
		float dy = this.ControlPoint1.GetY() - this.StartPoint.GetY();
		float firstLeg = (float)Math.Sqrt((double)(dx * dx + dy * dy));
		float dx2 = this.EndPoint.GetX() - this.ControlPoint2.GetX();
		dy = this.EndPoint.GetY() - this.ControlPoint2.GetY();
		float lastLeg = (float)Math.Sqrt((double)(dx2 * dx2 + dy * dy));
		float dx3 = this.ControlPoint2.GetX() - this.ControlPoint1.GetX();
		dy = this.ControlPoint2.GetY() - this.ControlPoint1.GetY();
		float middleLeg = (float)Math.Sqrt((double)(dx3 * dx3 + dy * dy));
		float maxError = tolerance * (firstLeg + lastLeg + middleLeg);
		return this.ComputeLengthRecursive(firstLeg, lastLeg, maxError);
	}

	/// <summary>
	/// Fills range[0] and range[1] with start and end in ascending order. When the two are equal,
	/// both slots get that value.
	/// </summary>
	private static void ComputeExtremes(float start, float control1, float control2, float end, float[] range)
	{
		if (end > start)
		{
			range[0] = start;
			range[1] = end;
		}
		else
		{
			range[0] = end;
			range[1] = start;
		}
	}

	/// <summary>
	/// Adaptive arc length. The true length lies between the chord and the control-polygon length,
	/// so the average of the two is returned once the polygon or their gap drops below maxError.
	/// Otherwise the curve is halved and each half is measured recursively. The known outer legs
	/// are passed down each time.
	/// </summary>
	internal float ComputeLengthRecursive(float firstLeg, float lastLeg, float maxError)
	{
		BezierCurve2.recursionCount++;
		float middleX = this.ControlPoint2.GetX() - this.ControlPoint1.GetX();
		float middleY = this.ControlPoint2.GetY() - this.ControlPoint1.GetY();
		float middleLeg = (float)Math.Sqrt((double)(middleX * middleX + middleY * middleY));
		float chordX = this.EndPoint.GetX() - this.StartPoint.GetX();
		float chordY = this.EndPoint.GetY() - this.StartPoint.GetY();
		float chord = (float)Math.Sqrt((double)(chordX * chordX + chordY * chordY));
		float polygon = firstLeg + lastLeg + middleLeg;
		if (polygon < maxError)
		{
			return (polygon + chord) / 2f;
		}
		if (polygon - chord < maxError)
		{
			return (polygon + chord) / 2f;
		}
		// One scratch curve first holds the left half and is then overwritten with the right half,
		// so leftLength must be taken before the overwrite.
		BezierCurve2 half = new BezierCurve2();
		float midX = (this.StartPoint.GetX() + 3f * (this.ControlPoint1.GetX() + this.ControlPoint2.GetX()) + this.EndPoint.GetX()) * 0.125f;
		float midY = (this.StartPoint.GetY() + 3f * (this.ControlPoint1.GetY() + this.ControlPoint2.GetY()) + this.EndPoint.GetY()) * 0.125f;
		// middle + chord equals (P2 - P1) + (P3 - P0), so delta is the SplitMidpoint delta, built
		// from differences already computed above.
		float deltaX = (middleX + chordX) * 0.125f;
		float deltaY = (middleY + chordY) * 0.125f;
		half.StartPoint.SetX(this.StartPoint.GetX());
		half.StartPoint.SetY(this.StartPoint.GetY());
		half.ControlPoint1.SetX((this.ControlPoint1.GetX() + this.StartPoint.GetX()) * 0.5f);
		half.ControlPoint1.SetY((this.ControlPoint1.GetY() + this.StartPoint.GetY()) * 0.5f);
		half.ControlPoint2.SetX(midX - deltaX);
		half.ControlPoint2.SetY(midY - deltaY);
		half.EndPoint.SetX(midX);
		half.EndPoint.SetY(midY);
		// innerLeg is the length of delta. It is both the left half's last leg and the right
		// half's first leg, because those control points sit at mid minus and mid plus delta.
		float innerLeg = (float)Math.Sqrt((double)(deltaX * deltaX + deltaY * deltaY));
		// The left half's first leg is half the original first leg, because its control point is
		// the midpoint of P0 and P1. The right half's last leg is halved the same way below.
		float leftLength = half.ComputeLengthRecursive(firstLeg * 0.5f, innerLeg, maxError);
		half.StartPoint.SetX(midX);
		half.StartPoint.SetY(midY);
		half.ControlPoint1.SetX(midX + deltaX);
		half.ControlPoint1.SetY(midY + deltaY);
		half.ControlPoint2.SetX((this.EndPoint.GetX() + this.ControlPoint2.GetX()) * 0.5f);
		half.ControlPoint2.SetY((this.EndPoint.GetY() + this.ControlPoint2.GetY()) * 0.5f);
		half.EndPoint.SetX(this.EndPoint.GetX());
		half.EndPoint.SetY(this.EndPoint.GetY());
		return leftLength + half.ComputeLengthRecursive(innerLeg, lastLeg * 0.5f, maxError);
	}

	/// <summary>
	/// The four points are public and mutable. The split methods and the length recursion change
	/// them in place through SetX and SetY.
	/// </summary>
	public Offset2D StartPoint;

	public Offset2D ControlPoint1;

	public Offset2D ControlPoint2;

	public Offset2D EndPoint;

	private static int recursionCount;
}
