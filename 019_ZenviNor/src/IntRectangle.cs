/// <summary>
/// Integer axis-aligned rectangle stored as four edges, not as origin plus size, so width and
/// height are always worked out as right minus left and bottom minus top. The left and top setters
/// shift the opposite edge to keep the size. The width and height setters move only the right or
/// bottom edge. Static helpers build, combine and convert rectangles by value. The instance
/// Inflate, Offset and IntersectWith change this copy in place, which matters because the type is a
/// struct.
/// </summary>
public struct IntRectangle : System.IEquatable<IntRectangle>
{
	/// <summary>
	/// Default value with all edges zero. IsEmpty tests for exactly this, and Intersect returns it
	/// when two rectangles do not overlap.
	/// </summary>
	public static readonly IntRectangle Empty;

	private int left;

	private int top;

	private int right;

	private int bottom;

	/// <summary>
	/// The last two arguments are a size: right and bottom are computed by adding them to the
	/// origin, so (2, 3, 10, 5) stores edges 2, 3, 12, 8.
	/// </summary>
	public IntRectangle(int a, int b, int c, int g)
	{
		left = a;
		top = b;
		right = a + c;
		bottom = b + g;
	}

	public int GetLeft()
	{
		return left;
	}

	public void SetLeft(int a)
	{
		// Width is read before left changes, so the rectangle moves without resizing; swapping
		// these two lines would keep the old right edge instead.
		right = a + GetWidth();
		left = a;
	}

	public int GetTop()
	{
		return top;
	}

	public void SetTop(int a)
	{
		bottom = a + GetHeight();
		top = a;
	}

	public IntPoint GetLocation()
	{
		return new IntPoint(GetLeft(), GetTop());
	}

	public void SetLocation(IntPoint a)
	{
		SetLeft(a.GetX());
		SetTop(a.GetY());
	}

	public int GetWidth()
	{
		return right - left;
	}

	public void SetWidth(int a)
	{
		right = left + a;
	}

	public int GetHeight()
	{
		return bottom - top;
	}

	public void SetHeight(int a)
	{
		bottom = top + a;
	}

	public PixelPoint GetSize()
	{
		return new PixelPoint(GetWidth(), GetHeight());
	}

	public void SetSize(PixelPoint a)
	{
		SetWidth(a.GetX());
		SetHeight(a.GetY());
	}

	public int GetX()
	{
		return left;
	}

	public int GetY()
	{
		return top;
	}

	public int GetRight()
	{
		return right;
	}

	public int GetBottom()
	{
		return bottom;
	}

	public bool IsEmpty()
	{
		// Only the all-zero rectangle counts as empty; a zero-size rectangle away from the origin
		// does not.
		if (GetLeft() != 0 || GetTop() != 0 || GetWidth() != 0)
		{
			return false;
		}
		return GetHeight() == 0;
	}

	public static IntRectangle FromEdges(int a, int b, int c, int g)
	{
		return new IntRectangle(a, b, c - a, g - b);
	}

	public static IntRectangle Intersect(IntRectangle a, IntRectangle b)
	{
		int num = System.Math.Max(a.GetLeft(), b.GetLeft());
		int num2 = System.Math.Min(a.GetLeft() + a.GetWidth(), b.GetLeft() + b.GetWidth());
		int num3 = System.Math.Max(a.GetTop(), b.GetTop());
		int num4 = System.Math.Min(a.GetTop() + a.GetHeight(), b.GetTop() + b.GetHeight());
		// Touching rectangles pass these >= checks and give a zero-width or zero-height result, so
		// (0,0,10,10) and (10,0,5,5) give (10,0,0,5); only a real gap returns Empty. An overlap
		// such as (0,0,10,10) with (5,5,10,10) gives (5,5,5,5).
		if (num2 >= num)
		{
			if (num4 >= num3)
			{
				return new IntRectangle(num, num3, num2 - num, num4 - num3);
			}
		}
		return Empty;
	}

	public static bool operator ==(IntRectangle a, IntRectangle b)
	{
		return a.GetLeft() == b.GetLeft() && a.GetTop() == b.GetTop() && a.GetWidth() == b.GetWidth() && a.GetHeight() == b.GetHeight();
	}

	public static bool operator !=(IntRectangle a, IntRectangle b)
	{
		return !(a == b);
	}

	public static IntRectangle CreateCeiling(FloatRect a)
	{
		// Each component is rounded up on its own, so the width is not derived from the rounded
		// edges: x 1.2 with width 3.2 gives left 2 and width 4.
		return new IntRectangle((int)System.Math.Ceiling(a.GetX()), (int)System.Math.Ceiling(a.GetY()), (int)System.Math.Ceiling(a.GetWidth()), (int)System.Math.Ceiling(a.GetHeight()));
	}

	public static IntRectangle CreateTruncated(FloatRect a)
	{
		return new IntRectangle((int)a.GetX(), (int)a.GetY(), (int)a.GetWidth(), (int)a.GetHeight());
	}

	public static IntRectangle CreateRounded(FloatRect a)
	{
		// Math.Round with no mode rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		return new IntRectangle((int)System.Math.Round(a.GetX()), (int)System.Math.Round(a.GetY()), (int)System.Math.Round(a.GetWidth()), (int)System.Math.Round(a.GetHeight()));
	}

	public static IntRectangle Union(IntRectangle a, IntRectangle b)
	{
		// The result spans the outermost edges of both inputs, so a Union with Empty also
		// stretches to include the origin.
		int num = System.Math.Min(a.GetLeft(), b.GetLeft());
		int num2 = System.Math.Max(a.GetLeft() + a.GetWidth(), b.GetLeft() + b.GetWidth());
		int num3 = System.Math.Min(a.GetTop(), b.GetTop());
		int num4 = System.Math.Max(a.GetTop() + a.GetHeight(), b.GetTop() + b.GetHeight());
		return new IntRectangle(num, num3, num2 - num, num4 - num3);
	}

	public static IntRectangle Inflate(IntRectangle a, int b, int c)
	{
		// The argument is a copy of the struct, so inflating result leaves the caller's rectangle
		// unchanged.
		IntRectangle result = a;
		result.Inflate(b, c);
		return result;
	}

	public override bool Equals(object a)
	{
		if (a is IntRectangle)
		{
			return Equals((IntRectangle)a);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Top, width and height are rotated left by 13, 26 and 7 bits before the XOR, so equal
		// values in different fields do not cancel out.
		return GetLeft() ^ ((GetTop() << 13) | (int)((uint)GetTop() >> 19)) ^ ((GetWidth() << 26) | (int)((uint)GetWidth() >> 6)) ^ ((GetHeight() << 7) | (int)((uint)GetHeight() >> 25));
	}

	public override string ToString()
	{
		string[] array = new string[9]
		{
			ResourceStrings2.GetString(-923564288),
			GetLeft().ToString(),
			ResourceStrings2.GetString(-923564266),
			GetTop().ToString(),
			ResourceStrings2.GetString(-923559672),
			GetWidth().ToString(),
			ResourceStrings2.GetString(-923559654),
			GetHeight().ToString(),
			ResourceStrings2.GetString(-923316977)
		};
		return string.Concat(array);
	}

	public void IntersectWith(IntRectangle a)
	{
		// SetLeft and SetTop keep the old size, so the width and height must be set afterwards to
		// take the intersected size.
		IntRectangle obj = Intersect(a, this);
		SetLeft(obj.GetLeft());
		SetTop(obj.GetTop());
		SetWidth(obj.GetWidth());
		SetHeight(obj.GetHeight());
	}

	public void Inflate(int a, int b)
	{
		SetLeft(GetLeft() - a);
		SetTop(GetTop() - b);
		// Left has already moved by a, so adding 2a to the width pushes the right edge out by a as
		// well: (0,0,10,10) inflated by 2,1 becomes (-2,-1,14,12).
		SetWidth(GetWidth() + 2 * a);
		SetHeight(GetHeight() + 2 * b);
	}

	public void Inflate(PixelPoint a)
	{
		this.Inflate(a.GetX(), a.GetY());
	}

	public bool Contains(int a, int b)
	{
		// Points use a half-open test: the left and top edges are inside, the right and bottom
		// edges are not.
		if (GetLeft() > a || a >= GetLeft() + GetWidth())
		{
			return false;
		}
		if (GetTop() <= b)
		{
			return b < GetTop() + GetHeight();
		}
		return false;
	}

	public bool Contains(IntPoint a)
	{
		return Contains(a.GetX(), a.GetY());
	}

	public bool Contains(IntRectangle a)
	{
		// Rectangle containment allows shared edges, so a rectangle contains itself.
		if (GetLeft() > a.GetLeft() || a.GetLeft() + a.GetWidth() > GetLeft() + GetWidth())
		{
			return false;
		}
		if (GetTop() <= a.GetTop())
		{
			return a.GetTop() + a.GetHeight() <= GetTop() + GetHeight();
		}
		return false;
	}

	public bool IntersectsWith(IntRectangle a)
	{
		// Strict comparisons mean rectangles that only share an edge do not intersect, although
		// Intersect returns a zero-size rectangle for them.
		if (a.GetLeft() >= GetLeft() + GetWidth() || GetLeft() >= a.GetLeft() + a.GetWidth())
		{
			return false;
		}
		if (a.GetTop() < GetTop() + GetHeight())
		{
			return GetTop() < a.GetTop() + a.GetHeight();
		}
		return false;
	}

	public void Offset(int a, int b)
	{
		left += a;
		right += a;
		top += b;
		bottom += b;
	}

	public void Offset(IntPoint a)
	{
		Offset(a.GetX(), a.GetY());
	}

	public bool Equals(IntRectangle a)
	{
		return this == a;
	}
}
