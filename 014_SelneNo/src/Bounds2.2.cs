/*
 * Holds an integer rectangle as four serialized edges: left, top, right and bottom. The right and
 * bottom edges are exclusive, as Contains shows. A rectangle is empty when its width or height is
 * zero or negative. Equals and GetHashCode treat all empty rectangles as one value. Inflate,
 * Intersect and Offset set the edges to all zeros and return false when the result, or for Offset
 * the input, is empty. The implicit conversion hands the edges to Rectangle as a position plus a
 * width and height.
 */
using System;
using System.Security.Permissions;
using SelneNo;

[Configuration(FormatKind.Binary)]
internal sealed class Bounds2
{
	[DefaultConstructor]
	public Bounds2()
	{
		this.bottom = (this.top = 0);
		this.right = (this.left = 0);
	}

	/// <summary>
	/// Turns a position and size into edges, so x=2, width=3 gives left 2 and right 5. Contains
	/// then covers columns 2 to 4.
	/// </summary>
	public Bounds2(int x, int y, int width, int height)
	{
		this.SetLeft(x);
		this.SetTop(y);
		this.SetRight(x + width);
		this.SetBottom(y + height);
	}

	public int GetRight()
	{
		return this.right;
	}

	public void SetRight(int value)
	{
		if (this.GetRight() != value)
		{
			this.right = value;
		}
	}

	/// <summary>
	/// MaxX is the right edge, which Contains treats as exclusive, so it is one past the last
	/// covered column.
	/// </summary>
	public int GetMaxX()
	{
		return this.GetRight();
	}

	public void SetMaxX(int value)
	{
		if (this.GetMaxX() != value)
		{
			this.SetRight(value);
		}
	}

	public int GetLeft()
	{
		return this.left;
	}

	public void SetLeft(int value)
	{
		if (this.GetLeft() != value)
		{
			this.left = value;
		}
	}

	public int GetMinX()
	{
		return this.GetLeft();
	}

	public void SetMinX(int value)
	{
		if (this.GetMinX() != value)
		{
			this.SetLeft(value);
		}
	}

	public int GetBottom()
	{
		return this.bottom;
	}

	public void SetBottom(int value)
	{
		if (this.GetBottom() != value)
		{
			this.bottom = value;
		}
	}

	public int GetMaxY()
	{
		return this.GetBottom();
	}

	public void SetMaxY(int value)
	{
		if (this.GetMaxY() != value)
		{
			this.SetBottom(value);
		}
	}

	public int GetTop()
	{
		return this.top;
	}

	public void SetTop(int value)
	{
		if (this.GetTop() != value)
		{
			this.top = value;
		}
	}

	public int GetMinY()
	{
		return this.GetTop();
	}

	public void SetMinY(int value)
	{
		if (this.GetMinY() != value)
		{
			this.SetTop(value);
		}
	}

	/// <summary>
	/// Zero-width or zero-height rectangles count as empty. For example, left 5 and right 5 is
	/// empty, as is any inverted pair such as left 7 and right 3.
	/// </summary>
	public bool IsEmpty()
	{
		return this.GetLeft() >= this.GetRight() || this.GetTop() >= this.GetBottom();
	}

	/// <summary>
	/// Each edge difference is widened to a 64-bit value before multiplying, so 70000 by 70000
	/// gives 4,900,000,000, which would overflow an int product.
	/// </summary>
	public long Area()
	{
		return (long)((ulong)(this.GetRight() - this.GetLeft()) * (ulong)((long)(this.GetBottom() - this.GetTop())));
	}

	public int Height()
	{
		return this.GetBottom() - this.GetTop();
	}

	public int Width()
	{
		return this.GetRight() - this.GetLeft();
	}

	/// <summary>
	/// Passes left, top, Width() and Height(). The rectangle from edges (2,3,5,9) becomes position
	/// (2,3) with size 3 by 6.
	/// </summary>
	public static implicit operator Rectangle(Bounds2 bounds)
	{
		return new Rectangle(bounds.GetLeft(), bounds.GetTop(), bounds.Width(), bounds.Height());
	}

	/// <summary>
	/// Copies the four edge values into a new instance, so later changes to either rectangle do not
	/// affect the other.
	/// </summary>
	public Bounds2 Clone()
	{
		Bounds2 copy = new Bounds2();
		copy.SetRight(this.GetRight());
		copy.SetLeft(this.GetLeft());
		copy.SetBottom(this.GetBottom());
		copy.SetTop(this.GetTop());
		return copy;
	}

	public void Reset()
	{
		this.bottom = (this.top = 0);
		this.right = (this.left = 0);
	}

	/// <summary>
	/// Uses a half-open test. Bounds (0,0,10,10) contain (9,9) but not (10,10), and not (10,5).
	/// </summary>
	public bool Contains(int x, int y)
	{
		return x >= this.GetLeft() && x < this.GetRight() && y >= this.GetTop() && y < this.GetBottom();
	}

	/// <summary>
	/// Any empty rectangle counts as contained. Otherwise the test needs the top-left corner and
	/// the last covered cell (right-1, bottom-1) to both lie inside this rectangle.
	/// </summary>
	public bool Contains(Bounds2 other)
	{
		return other.IsEmpty() || (this.Contains(other.GetLeft(), other.GetTop()) && this.Contains(other.GetRight() - 1, other.GetBottom() - 1));
	}

	/// <summary>
	/// Two empty rectangles are equal whatever their edges, so (5,5,5,9) equals (0,0,0,0).
	/// Non-empty rectangles must match on all four edges.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is Bounds2))
		{
			return false;
		}
		Bounds2 other = (Bounds2)obj;
		bool thisEmpty = this.IsEmpty();
		bool otherEmpty = other.IsEmpty();
		return ((thisEmpty || otherEmpty) && thisEmpty && otherEmpty) || (this.GetLeft() == other.GetLeft() && this.GetRight() == other.GetRight() && this.GetTop() == other.GetTop() && this.GetBottom() == other.GetBottom());
	}

	/// <summary>
	/// Returns 0 for every empty rectangle so that hashes agree with Equals, which merges all
	/// empties. Other rectangles fold the four edges with multiplier 31, wrapping on overflow.
	/// </summary>
	public override int GetHashCode()
	{
		if (this.IsEmpty())
		{
			return 0;
		}
		return unchecked(((this.GetLeft() * 31 + this.GetTop()) * 31 + this.GetRight()) * 31 + this.GetBottom());
	}

	/// <summary>
	/// Moves each side outward by dx and dy, or inward when they are negative. For example,
	/// (0,0,4,4) inflated by -2 becomes (2,2,2,2). That is empty, so the edges are zeroed and the
	/// method returns false.
	/// </summary>
	public bool Inflate(int dx, int dy)
	{
		this.SetLeft(this.GetLeft() - dx);
		this.SetRight(this.GetRight() + dx);
		this.SetTop(this.GetTop() - dy);
		this.SetBottom(this.GetBottom() + dy);
		if (this.IsEmpty())
		{
			this.bottom = (this.top = 0);
			this.right = (this.left = 0);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Overwrites this rectangle with the overlap of the two inputs. (0,0,10,10) and (5,5,15,15)
	/// give (5,5,10,10), and disjoint inputs give all zeros and false.
	/// </summary>
	public bool Intersect(Bounds2 first, Bounds2 second)
	{
		this.SetLeft(Math.Max(first.GetLeft(), second.GetLeft()));
		this.SetRight(Math.Min(first.GetRight(), second.GetRight()));
		this.SetTop(Math.Max(first.GetTop(), second.GetTop()));
		this.SetBottom(Math.Min(first.GetBottom(), second.GetBottom()));
		if (this.IsEmpty())
		{
			this.bottom = (this.top = 0);
			this.right = (this.left = 0);
			return false;
		}
		return true;
	}

	/// <summary>
	/// An empty input is ignored and the other input is copied, with the return value telling
	/// whether that copy is non-empty. Two non-empty inputs give the smallest box covering both and
	/// always return true.
	/// </summary>
	public bool Union(Bounds2 first, Bounds2 second)
	{
		if (first.IsEmpty())
		{
			this.SetLeft(second.GetLeft());
			this.SetRight(second.GetRight());
			this.SetTop(second.GetTop());
			this.SetBottom(second.GetBottom());
			return !this.IsEmpty();
		}
		if (second.IsEmpty())
		{
			this.SetLeft(first.GetLeft());
			this.SetRight(first.GetRight());
			this.SetTop(first.GetTop());
			this.SetBottom(first.GetBottom());
			return !this.IsEmpty();
		}
		this.SetLeft(Math.Min(first.GetLeft(), second.GetLeft()));
		this.SetRight(Math.Max(first.GetRight(), second.GetRight()));
		this.SetTop(Math.Min(first.GetTop(), second.GetTop()));
		this.SetBottom(Math.Max(first.GetBottom(), second.GetBottom()));
		return true;
	}

	/// <summary>
	/// An empty rectangle is not moved; it is zeroed and false is returned. Otherwise both edges on
	/// each axis shift by the same amount, keeping width and height.
	/// </summary>
	public bool Offset(int dx, int dy)
	{
		if (this.IsEmpty())
		{
			this.bottom = (this.top = 0);
			this.right = (this.left = 0);
			return false;
		}
		this.SetLeft(this.GetLeft() + dx);
		this.SetRight(this.GetRight() + dx);
		this.SetTop(this.GetTop() + dy);
		this.SetBottom(this.GetBottom() + dy);
		return true;
	}

	[Serialized]
	private int right;

	[Serialized]
	private int left;

	[Serialized]
	private int bottom;

	[Serialized]
	private int top;
}
