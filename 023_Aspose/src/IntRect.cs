using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>Stores a set of four integers that represent the location and size of a rectangle</summary>
[Serializable]
internal struct IntRect
{
	/// <summary>
	/// Composite format that receives x, y, width and height as arguments 0 to 3, in that order.
	/// </summary>
	internal static readonly string									ToStringFormat				= ResourceCache.Lookup(596796856);
	/// <summary>
	/// All four fields are zero. Intersect returns this when rectangles are disjoint, so no overlap
	/// cannot be told apart from a zero rectangle at the origin.
	/// </summary>
	private static readonly IntRect										empty				= default(IntRect);
	private int														height;
	private int														width;
	private int														x;
	private int														y;


	/// <summary>Initializes a new instance of the rectangle with the specified location and size.</summary>
	/// <param name="x">The x-coordinate of the upper-left corner of the  rectangular region.</param>
	/// <param name="y">The y-coordinate of the upper-left corner of the  rectangular region.</param>
	/// <param name="width">The width of the rectangular region.</param>
	/// <param name="height">The height of the rectangular region.</param>
	public IntRect(int x, int y, int width, int height)
	{
		this.x				= x;
		this.y				= y;
		this.width			= width;
		this.height			= height;
	}


	/// <summary>Initializes a new instance of the rectangle with the specified location and size.</summary>
	/// <param name="location">The point that represents the upper-left corner of the rectangular region.</param>
	/// <param name="size">The size that represents the width and height of the rectangular region.</param>
	public IntRect(PackedPoint location, DataSource2 size)
	{
		x				= location.GetX();
		y				= location.GetY();
		width				= size.GetWidth();
		height				= size.v();
	}


	/// <summary>Gets a rectangle whose values are all zero.</summary>
	public static IntRect GetEmpty()
	{
		return empty;
	}


	/// <summary>Gets the coordinates of the upper-left corner of the rectangular region.</summary>
	public PackedPoint GetLocation()
	{
		return new PackedPoint(GetLeft(), GetTop());
	}


	/// <summary>Sets the coordinates of the upper-left corner of the rectangular region.</summary>
	/// <param name="location"></param>
	public void SetLocation(PackedPoint location)
	{
		SetLeft(location.GetX());
		SetTop(location.GetY());
	}


	/// <summary>Gets the size of the rectangular region.</summary>
	public DataSource2 GetSize()
	{
		return new DataSource2(GetWidth(), GetHeight());
	}


	/// <summary>Sets the size of the rectangular region.</summary>
	/// <param name="size"></param>
	public void SetSize(DataSource2 size)
	{
		SetWidth(size.GetWidth());
		SetHeight(size.v());
	}


	/// <summary>Gets the x-coordinate of the upper-left corner of the rectangular region.</summary>
	public int GetLeft() => x;


	/// <summary>Sets the x-coordinate of the upper-left corner of the rectangular region.</summary>
	/// <param name="value"></param>
	public void SetLeft(int value)
	{
		x				= value;
	}


	/// <summary>Gets the y-coordinate of the upper-left corner of the rectangular region.</summary>
	public int GetTop() => y;


	/// <summary>Sets the y-coordinate of the upper-left corner of the rectangular region.</summary>
	/// <param name="value"></param>
	public void SetTop(int value)
	{
		y				= value;
	}


	/// <summary>Gets the width of the rectangular region.</summary>
	public int GetWidth() => width;


	/// <summary>Sets the width of the rectangular region.</summary>
	/// <param name="value"></param>
	public void SetWidth(int value)
	{
		width				= value;
	}


	/// <summary>Gets the height of the rectangular region.</summary>
	public int GetHeight() => height;


	/// <summary>Sets the height of the rectangular region.</summary>
	/// <param name="value"></param>
	public void SetHeight(int value)
	{
		height				= value;
	}


	/// <summary>Gets the x-coordinate of the left edge of this rectangle.</summary>
	public int Left() => x;


	/// <summary>Moves the left edge of this rectangle while keeping its right edge in place.</summary>
	public void Left(int value)
	{
		// The width shrinks by the same amount, so the right edge stays put. For example, x=10,
		// width=50 and Left(15) give x=15, width=45, right still 60. There is no clamping, so
		// moving past the right edge makes the width negative.
		int delta = value - x;

		x = value;

		width -= delta;
	}


	/// <summary>Gets the y-coordinate of the top edge of this rectangle.</summary>
	public int Top() => y;


	/// <summary>Moves the top edge of this rectangle while keeping its bottom edge in place.</summary>
	public void Top(int value)
	{
		// Same rule as Left(int) on the vertical axis. The bottom edge is kept and the height may
		// go negative.
		int delta = value - y;

		y = value;

		height -= delta;
	}


	/// <summary>Gets the x-coordinate that is the sum of the left and width values of this rectangle.</summary>
	public int Right()
	{
		return GetLeft() + GetWidth();
	}


	/// <summary>Moves the right edge of this rectangle by changing its width.</summary>
	public void Right(int value)
	{
		// Only the width changes, and x stays. A value left of x gives a negative width.
		int delta = value - Right();

		width += delta;
	}


	/// <summary>Returns the y-coordinate that is the sum of the top and height values of this rectangle.</summary>
	public int Bottom()
	{
		return GetTop() + GetHeight();
	}


	/// <summary>Moves the bottom edge of this rectangle by changing its height.</summary>
	public void Bottom(int value)
	{
		int delta = value - Bottom();

		height += delta;
	}


	/// <summary>Tests whether all numeric properties of this rectangle have values of zero.</summary>
	[vUb]
	public bool IsEmpty
	{
		// All four fields must be zero. A zero-size rectangle away from the origin is not empty;
		// IsDegenerate covers zero area.
		get => height == 0 && width == 0 && x == 0 && y == 0;
	}


	/// <summary>Tests whether this rectangle has a positive width and height and extends into positive coordinates.</summary>
	[vUb]
	internal bool IsValid
	{
		// Only one axis needs to reach past zero. For example, x=-20, width=10, y=5, height=3 is
		// valid because the bottom is 8.
		get => height > 0 && width > 0 && (x + width > 0 || y + height > 0);
	}


	/// <summary>Gets the lower-right corner of this rectangle.</summary>
	internal PackedPoint GetBottomRight() => new PackedPoint(Right(), Bottom());


	/// <summary>
	/// True when either side is zero. A negative side does not count as degenerate.
	/// </summary>
	internal bool IsDegenerate()
	{
		return width * height == 0;
	}


	/// <summary>Tests whether two rectangles have equal location and size.</summary>
	/// <param name="first">The rectangle to test.</param>
	/// <param name="second">The rectangle to test.</param>
	/// <returns>This operator returns <see langword="true" /> if the X, Y, Width, and Height values of both rectangles are equal; otherwise, <see langword="false" />.</returns>
	public static bool operator ==(IntRect first, IntRect second)
		=> first.GetLeft() == second.GetLeft() && first.GetTop() == second.GetTop() && first.GetWidth() == second.GetWidth() && first.GetHeight() == second.GetHeight();


	/// <summary>Tests whether two rectangles have different bounds.</summary>
	/// <param name="first">The rectangle to test.</param>
	/// <param name="second">The rectangle to test.</param>
	/// <returns>This operator returns <see langword="true" /> if any of the X, Y, Width, or Height values of the two rectangles are unequal; otherwise <see langword="false" />.</returns>
	public static bool operator !=(IntRect first, IntRect second)
	{
		return !(first == second);
	}


	/// <summary>
	/// Point order does not matter, and the size is never negative. For example, (5,2) and (1,8)
	/// give x=1, y=2, width=4, height=6. The far point lies on the excluded right and bottom edges.
	/// </summary>
	public static IntRect FromPoints(PackedPoint first, PackedPoint second)
	{
		int left				= Math.Min(first.GetX(), second.GetX());

		int right				= Math.Max(first.GetX(), second.GetX());

		int top				= Math.Min(first.GetY(), second.GetY());

		int bottom				= Math.Max(first.GetY(), second.GetY());

		return FromLTRB(left, top, right, bottom);
	}


	/// <summary>
	/// Each field is rounded up on its own, not the edges. For example, left 0.5 and width 1.2 give
	/// x=1, width=2, so the right edge becomes 3 instead of 1.7.
	/// </summary>
	public static IntRect FromFloatCeiling(FloatRectangle rect)
	{
		return new IntRect((int)Math.Ceiling(rect.GetLeft()), (int)Math.Ceiling(rect.GetTop()), (int)Math.Ceiling(rect.GetWidth()), (int)Math.Ceiling(rect.GetHeight()));
	}


	/// <summary>
	/// The cast truncates toward zero, so -1.5 becomes -1 and negative coordinates move right.
	/// </summary>
	public static IntRect FromFloatTruncate(FloatRectangle rect)
	{
		return new IntRect((int)rect.GetLeft(), (int)rect.GetTop(), (int)rect.GetWidth(), (int)rect.GetHeight());
	}


	/// <summary>
	/// Math.Round sends midpoints to the even neighbour: 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public static IntRect FromFloatRound(FloatRectangle rect)
	{
		return new IntRect((int)Math.Round(rect.GetLeft()), (int)Math.Round(rect.GetTop()), (int)Math.Round(rect.GetWidth()), (int)Math.Round(rect.GetHeight()));
	}


	/// <summary>
	/// The struct is copied, so the argument is left unchanged.
	/// </summary>
	public static IntRect Inflated(IntRect rect, int dx, int dy)
	{
		IntRect result						= rect;

		result.Inflate(dx, dy);

		return result;
	}


	/// <summary>
	/// Edges that only touch give a zero-size rectangle on the shared edge, not the empty one. For
	/// example, [0,10) and [10,20) give x=10, width=0.
	/// </summary>
	public static IntRect Intersect(IntRect first, IntRect second)
	{
		int left				= Math.Max(first.GetLeft(), second.GetLeft());

		int right				= Math.Min(first.GetLeft() + first.GetWidth(), second.GetLeft() + second.GetWidth());

		int top				= Math.Max(first.GetTop(), second.GetTop());

		int bottom				= Math.Min(first.GetTop() + first.GetHeight(), second.GetTop() + second.GetHeight());

		if (right >= left && bottom >= top)
			return new IntRect(left, top, right - left, bottom - top);

		return empty;
	}


	/// <summary>
	/// The result also covers any gap between the two. A zero rectangle at the origin still
	/// stretches the union to (0,0).
	/// </summary>
	public static IntRect Union(IntRect first, IntRect second)
	{
		int left				= Math.Min(first.GetLeft(), second.GetLeft());

		int right				= Math.Max(first.GetLeft() + first.GetWidth(), second.GetLeft() + second.GetWidth());

		int top				= Math.Min(first.GetTop(), second.GetTop());

		int bottom				= Math.Max(first.GetTop() + first.GetHeight(), second.GetTop() + second.GetHeight());

		return new IntRect(left, top, right - left, bottom - top);
	}


	/// <summary>
	/// There is no ordering check. right &lt; left yields a negative width; Standardize flips it.
	/// </summary>
	public static IntRect FromLTRB(int left, int top, int right, int bottom)
	{
		return new IntRect(left, top, right - left, bottom - top);
	}



	/// <summary>Determines whether the specified point is contained within this rectangle.</summary>
	/// <param name="pointX">The x-coordinate of the point to test.</param>
	/// <param name="pointY">The y-coordinate of the point to test.</param>
	/// <returns>This method returns <see langword="true" /> if the point defined by <c>pointX</c> and <c>pointY</c> is contained within this rectangle; otherwise <see langword="false" />.</returns>
	public bool Contains(int pointX, int pointY)
	{
		// Half-open test: the right and bottom edges are excluded.
		return GetLeft() <= pointX && pointX < GetLeft() + GetWidth() && GetTop() <= pointY && pointY < GetTop() + GetHeight();
	}


	/// <summary>Determines whether the specified point is contained within this rectangle.</summary>
	/// <param name="point">The point to test.</param>
	/// <returns>This method returns <see langword="true" /> if the point is contained within this rectangle; otherwise <see langword="false" />.</returns>
	public bool ContainsPoint(PackedPoint point)
	{
		return Contains(point.GetX(), point.GetY());
	}


	/// <summary>Determines whether the rectangular region represented by <c>rect</c> is entirely contained within this rectangle.</summary>
	public bool Contains(IntRect rect)
	{
		// Edges are inclusive here, so every rectangle contains itself.
		return GetLeft() <= rect.GetLeft() && rect.GetLeft() + rect.GetWidth() <= GetLeft() + GetWidth() && GetTop() <= rect.GetTop() && rect.GetTop() + rect.GetHeight() <= GetTop() + GetHeight();
	}


	/// <summary>Inflates this rectangle by the specified amount.</summary>
	/// <param name="dx">The amount to inflate this rectangle horizontally.</param>
	/// <param name="dy">The amount to inflate this rectangle vertically.</param>
	public void Inflate(int dx, int dy)
	{
		// Each side moves out by dx, so the width grows by 2*dx. Negative values shrink the
		// rectangle and can make the size negative.
		SetLeft(GetLeft() - dx);
		SetTop(GetTop() - dy);
		SetWidth(GetWidth() + (2 * dx));
		SetHeight(GetHeight() + (2 * dy));
	}


	/// <summary>Inflates this rectangle by the specified amount.</summary>
	/// <param name="size"></param>
	public void Inflate(DataSource2 size)
	{
		Inflate(size.GetWidth(), size.v());
	}


	/// <summary>Replaces this rectangle with its intersection with <c>rect</c>.</summary>
	/// <param name="rect">The rectangle to intersect with.</param>
	public void IntersectWith(IntRect rect)
	{
		// No overlap replaces this with the all-zero rectangle.
		IntRect result				= Intersect(rect, this);

		SetLeft(result.GetLeft());
		SetTop(result.GetTop());
		SetWidth(result.GetWidth());
		SetHeight(result.GetHeight());
	}


	/// <summary>Determines if this rectangle intersects with <c>rect</c>.</summary>
	/// <param name="rect">The rectangle to test.</param>
	/// <returns>This method returns <see langword="true" /> if there is any intersection, otherwise <see langword="false" />.</returns>
	public bool IntersectsWith(IntRect rect)
	{
		// The comparisons are strict, so rectangles sharing only an edge do not intersect, though
		// Intersect returns a zero-width result for them.
		return rect.GetLeft() < GetLeft() + GetWidth() && GetLeft() < rect.GetLeft() + rect.GetWidth() && rect.GetTop() < GetTop() + GetHeight() && GetTop() < rect.GetTop() + rect.GetHeight();
	}


	/// <summary>Adjusts the location of this rectangle by the specified amount.</summary>
	/// <param name="point">The amount to offset the location.</param>
	public void Offset(PackedPoint point)
	{
		Offset(point.GetX(), point.GetY());
	}


	/// <summary>Adjusts the location of this rectangle by the specified amount.</summary>
	/// <param name="dx">The amount to offset the location horizontally.</param>
	/// <param name="dy">The amount to offset the location vertically.</param>
	public void Offset(int dx, int dy)
	{
		SetLeft(GetLeft() + dx);
		SetTop(GetTop() + dy);
	}


	/// <summary>
	/// Flips negative sides while covering the same area. For example, x=10, width=-4 becomes x=6,
	/// width=4.
	/// </summary>
	public void Standardize()
	{
		if (width < 0)
		{
			x			+= width;
			width				= -width;
		}

		if (height < 0)
		{
			y			+= height;
			height				= -height;
		}
	}


	/// <summary>Determines whether <c>obj</c> is a rectangle with the same location and size as this rectangle.</summary>
	/// <param name="obj">The object used to perform the comparison.</param>
	/// <returns>This method returns <see langword="true" /> if the X, Y, Width, and Height values of both rectangles are equal; otherwise <see langword="false" />.</returns>
	public override bool Equals(object obj)
	{
		if (!(obj is IntRect))
			return false;

		var							other = (IntRect)obj;

		return
			other.GetLeft() == GetLeft() &&
			other.GetTop() == GetTop() &&
			other.GetWidth() == GetWidth() &&
			other.GetHeight() == GetHeight();
	}


	/// <summary>Gets the hash code for this rectangle.</summary>
	/// <returns>The hash code for this rectangle.</returns>
	public override int GetHashCode()
	{
		// Each shift pair adds up to 32, so top, width and height are rotated by 13, 26 and 7 bits
		// when non-negative. Negative values sign-fill on the right shift.
		return
			GetLeft()
			^
			(
				(GetTop() << 13)
				|
				(GetTop() >> 19)
			)
			^
			(
				(GetWidth() << 26)
				|
				(GetWidth() >> 6)
			)
			^
			(
				(GetHeight() << 7)
				|
				(GetHeight() >> 25)
			);
	}


	/// <summary>Converts the X, Y, Width, and Height values of this rectangle to a human-readable string.</summary>
	/// <returns>A string that contains the position, width, and height of this rectangle; for example, <c>{X=20,Y=20,Width=100,Height=50}</c>.</returns>
	public override string ToString()
	{
		return string.Format(CultureInfo.CurrentCulture, ToStringFormat, x, y, width, height);
	}


	/// <summary>
	/// Four strips frame the border without overlapping. The left and right strips span the full
	/// height plus dy at each end, and the top and bottom strips fit between them. For example,
	/// (0,0,100,50) with dx=dy=2 gives (-2,-2,4,54), (98,-2,4,54), (2,-2,96,4) and (2,48,96,4).
	/// </summary>
	internal IEnumerable<IntRect> Tile(int dx, int dy)
	{
		yield return new IntRect(x - dx, y - dy, dx * 2, height + dy * 2);

		yield return new IntRect(x + width - dx, y - dy, dx * 2, height + dy * 2);

		yield return new IntRect(dx + x, y - dy, width - dx * 2, dy * 2);

		yield return new IntRect(dx + x, y + height - dy, width - dx * 2, dy * 2);
	}
}
