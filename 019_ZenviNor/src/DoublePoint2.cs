internal sealed partial class DoublePoint2
{
	/// <summary>
	/// u holds the x coordinate and v the y coordinate.
	/// </summary>
	private double u;

	private double v;

	public DoublePoint2(double u, double v)
	{
		SetX(u);
		SetY(v);
	}

	public DoublePoint2(DoublePoint2 other)
	{
		SetX(other.GetX());
		SetY(other.GetY());
	}

	/// <summary>
	/// Takes cdkt as x and cdku as y, widened to double.
	/// </summary>
	public DoublePoint2(Vector22 source)
	{
		SetX(source.cdkt);
		SetY(source.cdku);
	}

	public double GetX()
	{
		return u;
	}

	public void SetX(double u)
	{
		this.u = u;
	}

	public double GetY()
	{
		return v;
	}

	public void SetY(double v)
	{
		this.v = v;
	}

	public static Vector2D operator -(DoublePoint2 p, DoublePoint2 q)
	{
		return new Vector2D(p.GetX() - q.GetX(), p.GetY() - q.GetY());
	}

	/// <summary>
	/// Exact comparison with no tolerance; a null operand is dereferenced and throws, and NaN
	/// coordinates never compare equal.
	/// </summary>
	public static bool operator ==(DoublePoint2 p, DoublePoint2 q)
	{
		if (p.GetX() == q.GetX() && p.GetY() == q.GetY())
		{
			return true;
		}
		return false;
	}

	public static bool operator !=(DoublePoint2 p, DoublePoint2 q)
	{
		if (!(p.GetX() == q.GetX()) || !(p.GetY() == q.GetY()))
		{
			return true;
		}
		return false;
	}

	public static DoublePoint2 operator +(DoublePoint2 p, Vector2D v)
	{
		return new DoublePoint2(p.GetX() + v.GetX(), p.GetY() + v.GetY());
	}

	public static DoublePoint2 operator -(DoublePoint2 p, Vector2D v)
	{
		return new DoublePoint2(p.GetX() - v.GetX(), p.GetY() - v.GetY());
	}

	public void CopyFrom(Vector22 v)
	{
		SetX(v.cdkt);
		SetY(v.cdku);
	}

	public void CopyFrom(DoublePoint2 v)
	{
		SetX(v.GetX());
		SetY(v.GetY());
	}

	/// <summary>
	/// Narrows to float, so precision beyond float is lost.
	/// </summary>
	public Vector22 ToFloatPoint()
	{
		return new Vector22((float)GetX(), (float)GetY());
	}

	/// <summary>
	/// The segment starts at a point from the parameterless constructor and ends at a copy of this
	/// point.
	/// </summary>
	public LineSegment2 ToSegment()
	{
		DoublePoint2 p = new DoublePoint2();
		return new LineSegment2(p, new DoublePoint2(GetX(), GetY()));
	}

	/// <summary>
	/// Three tiers: both coordinates equal by AreEqualSingle accepts; either coordinate failing
	/// AreNearlyEqualWide rejects; otherwise the distance is tested against b, the largest absolute
	/// value among the four coordinates, so the allowed gap grows with coordinate size. For (1, -5)
	/// and (2, 3), b = max(3, 5) = 5 and the test compares 5 with 5 plus the distance.
	/// </summary>
	public bool IsNear(DoublePoint2 v)
	{
		if (NumericComparer.AreEqualSingle(GetX(), v.GetX()) && NumericComparer.AreEqualSingle(GetY(), v.GetY()))
		{
			return true;
		}
		if (!NumericComparer.AreNearlyEqualWide(GetX(), v.GetX()) || !NumericComparer.AreNearlyEqualWide(GetY(), v.GetY()))
		{
			return false;
		}
		double num = EuclideanDistance(v);
		double num2 = System.Math.Min(System.Math.Min(System.Math.Min(GetX(), v.GetX()), GetY()), v.GetY());
		double b = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(GetX(), v.GetX()), GetY()), v.GetY()), 0.0 - num2);
		return NumericComparer.AreRelativelyEqual(b, b + num);
	}

	public bool IsNear(Vector22 v)
	{
		DoublePoint2 other = new DoublePoint2(v);
		return IsNear(other);
	}

	/// <summary>
	/// Same three tiers as IsNear, but the final magnitude test uses AreNearlyEqualMedium.
	/// </summary>
	public bool IsWithinTolerance(DoublePoint2 v)
	{
		if (NumericComparer.AreEqualSingle(GetX(), v.GetX()) && NumericComparer.AreEqualSingle(GetY(), v.GetY()))
		{
			return true;
		}
		if (!NumericComparer.AreNearlyEqualWide(GetX(), v.GetX()) || !NumericComparer.AreNearlyEqualWide(GetY(), v.GetY()))
		{
			return false;
		}
		double num = EuclideanDistance(v);
		double num2 = System.Math.Min(System.Math.Min(System.Math.Min(GetX(), v.GetX()), GetY()), v.GetY());
		double b = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(GetX(), v.GetX()), GetY()), v.GetY()), 0.0 - num2);
		return NumericComparer.AreNearlyEqualMedium(b, b + num);
	}

	public bool IsWithinTolerance(Vector22 v)
	{
		DoublePoint2 other = new DoublePoint2(v);
		return IsWithinTolerance(other);
	}

	/// <summary>
	/// Float form of the tolerance test: min and max are taken in float, the distance in double.
	/// </summary>
	public static bool IsWithinTolerance(Vector22 p, Vector22 q)
	{
		if (NumericComparer.AreEqualSingle(p.cdkt, q.cdkt) && NumericComparer.AreEqualSingle(p.cdku, q.cdku))
		{
			return true;
		}
		if (!NumericComparer.AreNearlyEqualWide(p.cdkt, q.cdkt) || !NumericComparer.AreNearlyEqualWide(p.cdku, q.cdku))
		{
			return false;
		}
		DoublePoint2 point2D = new DoublePoint2(p);
		DoublePoint2 point2D2 = new DoublePoint2(q);
		double num = point2D.EuclideanDistance(point2D2);
		float num2 = System.Math.Min(System.Math.Min(System.Math.Min(p.cdkt, q.cdkt), p.cdku), q.cdku);
		float b = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(p.cdkt, q.cdkt), p.cdku), q.cdku), 0f - num2);
		return NumericComparer.AreRelativelyEqual(b, b + num);
	}

	/// <summary>
	/// Has no per-coordinate wide pre-check: an absolute-tolerance match accepts, otherwise the
	/// scaled distance test decides with the wide tolerance.
	/// </summary>
	public bool IsIntersecting(DoublePoint2 v)
	{
		if (NumericComparer.AreEqualWithinAbsolute(GetX(), v.GetX()) && NumericComparer.AreEqualWithinAbsolute(GetY(), v.GetY()))
		{
			return true;
		}
		double num = EuclideanDistance(v);
		double num2 = System.Math.Min(System.Math.Min(System.Math.Min(GetX(), v.GetX()), GetY()), v.GetY());
		double a = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(GetX(), v.GetX()), GetY()), v.GetY()), 0.0 - num2);
		return NumericComparer.AreNearlyEqualWide(a, a + num);
	}

	public static bool IsIntersecting(Vector22 p, Vector22 q)
	{
		// Rejects early only when neither coordinate passes the wide check; one close coordinate
		// is enough to go on to the distance test.
		if (!NumericComparer.AreNearlyEqualWide(p.cdkt, q.cdkt) && !NumericComparer.AreNearlyEqualWide(p.cdku, q.cdku))
		{
			return false;
		}
		DoublePoint2 point2D = new DoublePoint2(p);
		DoublePoint2 point2D2 = new DoublePoint2(q);
		double num = point2D.EuclideanDistance(point2D2);
		float num2 = System.Math.Min(System.Math.Min(System.Math.Min(p.cdkt, q.cdkt), p.cdku), q.cdku);
		float b = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(p.cdkt, q.cdkt), p.cdku), q.cdku), 0f - num2);
		return NumericComparer.AreNearlyEqualWide((double)b, b + num);
	}

	/// <summary>
	/// b is the largest absolute coordinate of the two points; the larger of the two signed
	/// components of p - q is compared with it through AreEqualRelativeLoose.
	/// </summary>
	public static bool IsNearlyEqual(Vector22 p, Vector22 q)
	{
		float b = System.Math.Max(System.Math.Abs(p.cdkt), System.Math.Max(System.Math.Abs(p.cdku), System.Math.Max(System.Math.Abs(q.cdkt), System.Math.Abs(q.cdku))));
		Vector22 difference = p - q;
		return NumericComparer.AreEqualRelativeLoose(System.Math.Max(difference.cdkt, difference.cdku), b);
	}

	/// <summary>
	/// Length of the Vector2D from q to this point.
	/// </summary>
	public double EuclideanDistance(DoublePoint2 q)
	{
		DoublePoint2 point2D = this;
		return (point2D - q).Length();
	}

	/// <summary>
	/// Returns the squared Euclidean length of the difference, which avoids a square root.
	/// </summary>
	public double ChebyshevDistance(DoublePoint2 q)
	{
		DoublePoint2 point2D = this;
		return (point2D - q).LengthSquared();
	}

	/// <summary>
	/// Averages each coordinate separately.
	/// </summary>
	public static DoublePoint2 Midpoint(DoublePoint2 p, DoublePoint2 q)
	{
		DoublePoint2 p2 = new DoublePoint2();
		p2.SetX((p.GetX() + q.GetX()) / 2.0);
		p2.SetY((p.GetY() + q.GetY()) / 2.0);
		return p2;
	}
}
