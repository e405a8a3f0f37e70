/*
 * A mutable float rectangle made of an origin and a size, with edge, containment, intersection and
 * union arithmetic. Right and bottom are derived as origin plus size, so a negative width or
 * height is stored exactly as given. Empty and default values are all zeros. Equality compares the
 * four floats exactly. The static helpers return new values, while the instance Inflate, Intersect
 * and Offset change this value in place.
 */
using System;

public struct FloatRect : IEquatable<FloatRect>
{
	public static readonly FloatRect Empty;
	private float _x;
	private float _y;
	private float _width;
	private float _height;

	public FloatRect(Offset2D point, FloatPoint size)
	{
		_x = point.GetX();
		_y = point.GetY();
		_width = size.GetX();
		_height = size.GetY();
	}

	public FloatRect(float x, float y, float width, float height)
	{
		_x = x;
		_y = y;
		_width = width;
		_height = height;
	}

	public bool HasPositiveArea()
	{
		// True when width or height is zero or less: width 5 with height 0 gives true, and width 5
		// with height 3 gives false.
		if (GetWidth() > 0.0f)
			return GetHeight() <= 0.0f;
		return true;
	}

	public float GetX()
	{
		return _x;
	}

	public void SetX(float x)
	{
		_x = x;
	}

	public float GetY()
	{
		return _y;
	}

	public void SetY(float y)
	{
		_y = y;
	}

	public Offset2D GetLocation()
	{
		return new Offset2D(GetX(), GetY());
	}

	public void SetLocation(Offset2D point)
	{
		SetX(point.GetX());
		SetY(point.GetY());
	}

	public float GetWidth()
	{
		return _width;
	}

	public void SetWidth(float width)
	{
		_width = width;
	}

	public float GetHeight()
	{
		return _height;
	}

	public void SetHeight(float height)
	{
		_height = height;
	}

	public FloatPoint GetSize()
	{
		return new FloatPoint(GetWidth(), GetHeight());
	}

	public void SetSize(FloatPoint size)
	{
		SetWidth(size.GetX());
		SetHeight(size.GetY());
	}

	public float GetLeft()
	{
		return _x;
	}

	public float GetTop()
	{
		return _y;
	}

	public float GetRight()
	{
		return _x + _width;
	}

	public float GetBottom()
	{
		return _y + _height;
	}

	public static implicit operator FloatRect(IntRectangle src)
	{
		// Each integer edge and size is widened to float, which can round very large integers.
		return new FloatRect((float)src.GetLeft(), (float)src.GetTop(), (float)src.GetWidth(), (float)src.GetHeight());
	}

	public static bool operator ==(FloatRect left, FloatRect right)
	{
		if (left.GetX() == right.GetX() && left.GetY() == right.GetY() && left.GetWidth() == right.GetWidth())
			return left.GetHeight() == right.GetHeight();
		return false;
	}

	public static bool operator !=(FloatRect left, FloatRect right)
	{
		if (!(left == right))
			return true;
		return false;
	}

	public static FloatRect FromLTRB(float left, float top, float right, float bottom)
	{
		FloatRect result;
		result._x = left;
		result._y = top;
		// Size is far edge minus near edge, so FromLTRB(1, 2, 4, 6) gives width 3 and height 4; a
		// right edge below left gives a negative width.
		result._width = right - left;
		result._height = bottom - top;
		return result;
	}

	public static FloatRect Inflate(FloatRect rect, float x, float y)
	{
		// The struct is copied, so the caller's rect stays unchanged.
		FloatRect result = rect;
		result.Inflate(x, y);
		return result;
	}

	public static FloatRect Intersect(FloatRect a, FloatRect b)
	{
		// Here top holds the smaller right edge and left holds the larger top edge; (0,0,4,4) with
		// (2,1,4,4) gives x 2, top 4, left 1, bottom 4, so the result is (2,1,2,3).
		float x = Math.Max(a.GetX(), b.GetX());
		float top = Math.Min(a.GetX() + a.GetWidth(), b.GetX() + b.GetWidth());
		float left = Math.Max(a.GetY(), b.GetY());
		float bottom = Math.Min(a.GetY() + a.GetHeight(), b.GetY() + b.GetHeight());
		// Rectangles that only touch give a zero width or height here; a gap returns Empty.
		if (top >= x && bottom >= left)
			return new FloatRect(x, left, top - x, bottom - left);
		return Empty;
	}

	public static FloatRect Union(FloatRect a, FloatRect b)
	{
		// Outer edges are taken even from an all-zero rectangle, so such an input pulls the union
		// out to the origin.
		float x = Math.Min(a.GetX(), b.GetX());
		float top = Math.Max(a.GetX() + a.GetWidth(), b.GetX() + b.GetWidth());
		float left = Math.Min(a.GetY(), b.GetY());
		float bottom = Math.Max(a.GetY() + a.GetHeight(), b.GetY() + b.GetHeight());
		return new FloatRect(x, left, top - x, bottom - left);
	}

	public override string ToString()
	{
		return "{X=" + GetX() + ",Y=" + GetY() + ",Width=" + GetWidth() + ",Height=" + GetHeight() + "}";
	}

	public void Inflate(float x, float y)
	{
		// Grows on both sides, so x and y of 1 turn (0,0,4,4) into (-1,-1,6,6).
		SetX(GetX() - x);
		SetY(GetY() - y);
		SetWidth(GetWidth() + 2f * x);
		SetHeight(GetHeight() + 2f * y);
	}

	public void Inflate(FloatPoint size)
	{
		Inflate(size.GetX(), size.GetY());
	}

	public void Intersect(FloatRect a)
	{
		// The static call works on a copy of this, and only the four setters below change this
		// value.
		FloatRect floatRect = Intersect(a, this);
		SetX(floatRect.GetX());
		SetY(floatRect.GetY());
		SetWidth(floatRect.GetWidth());
		SetHeight(floatRect.GetHeight());
	}

	public bool IntersectsWith(FloatRect rect)
	{
		float x = rect.GetX();
		// Strict comparisons mean rectangles that only share an edge do not intersect here,
		// although Intersect returns a zero-size rectangle for them.
		if (x < GetX() + GetWidth() && GetX() < rect.GetX() + rect.GetWidth() && rect.GetY() < GetY() + GetHeight())
			return GetY() < rect.GetY() + rect.GetHeight();
		return false;
	}

	public void Offset(Offset2D pos)
	{
		Offset(pos.GetX(), pos.GetY());
	}

	public void Offset(float posx, float posy)
	{
		SetX(GetX() + posx);
		SetY(GetY() + posy);
	}

	public bool Contains(float x, float y)
	{
		// Left and top edges are inclusive and right and bottom are exclusive: (0,0,4,4) contains
		// (0,0) but not (4,0).
		if (GetX() <= x && x < GetLeft() + GetWidth() && GetY() <= y)
			return y < GetTop() + GetHeight();
		return false;
	}

	public bool Contains(Offset2D pt)
	{
		return Contains(pt.GetX(), pt.GetY());
	}

	public bool Contains(FloatRect rect)
	{
		// All edges are compared inclusively, so a rectangle contains itself.
		if (GetX() <= rect.GetX() && rect.GetX() + rect.GetWidth() <= GetX() + GetWidth() && GetY() <= rect.GetY())
			return rect.GetY() + rect.GetHeight() <= GetY() + GetHeight();
		return false;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is FloatRect rectangle))
			return false;
		if (rectangle.GetX() == GetX() && rectangle.GetY() == GetY() && rectangle.GetWidth() == GetWidth())
			return rectangle.GetHeight() == GetHeight();
		return false;
	}

	public override int GetHashCode()
	{
		// Each float is converted to uint before being rotated by 13, 26 and 7 bits, so 1.2 and
		// 1.7 both become 1 and hash alike; equal rectangles always give equal hashes.
		return (int)((uint)GetX() ^ ((uint)GetY() << 13 | (uint)GetY() >> 19) ^ ((uint)GetWidth() << 26 | (uint)GetWidth() >> 6) ^ ((uint)GetHeight() << 7 | (uint)GetHeight() >> 25));
	}

	public bool Equals(FloatRect other)
	{
		return this == other;
	}
}
