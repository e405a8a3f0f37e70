/*
 * A mutable integer point with conversions to and from packed forms and to other point and size
 * types. The int form holds two signed 16-bit halves, with x in the low word. The long form holds
 * x in the high 32 bits and y in the low 32. Equality compares both coordinates, and the default
 * value is the empty point.
 */
using System;
using System.Globalization;

[Serializable]
internal struct PackedPoint
{
	internal static readonly string ToStringFormat = ResourceCache.Lookup(596802841);

	private static readonly PackedPoint empty = default(PackedPoint);

	private int x;

	private int y;

	[vUb]
	public bool IsEmpty
	{
		get
		{
			if (x == 0)
			{
				return y == 0;
			}
			return false;
		}
	}

	static PackedPoint()
	{
	}

	public PackedPoint(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public PackedPoint(DataSource2 size)
	{
		x = size.GetWidth();
		y = size.v();
	}

	public PackedPoint(int packed)
	{
		// Each half is cast to short, so it is sign-extended: 0x0002FFFF gives x = -1 and y = 2.
		x = (short)LowWord(packed);
		y = (short)HighWord(packed);
	}

	public static PackedPoint GetEmpty()
	{
		return empty;
	}

	public int GetX()
	{
		return x;
	}

	public void SetX(int value)
	{
		x = value;
	}

	public int GetY()
	{
		return y;
	}

	public void SetY(int value)
	{
		y = value;
	}

	public static explicit operator DataSource2(PackedPoint point)
	{
		return new DataSource2(point.GetX(), point.GetY());
	}

	public static implicit operator ControlPoint(PackedPoint point)
	{
		return new ControlPoint(point.GetX(), point.GetY());
	}

	public static PackedPoint operator +(PackedPoint point, DataSource2 size)
	{
		return Add(point, size);
	}

	public static PackedPoint operator -(PackedPoint point, DataSource2 size)
	{
		return Subtract(point, size);
	}

	public static bool operator ==(PackedPoint left, PackedPoint right)
	{
		if (left.x == right.x)
		{
			return left.y == right.y;
		}
		return false;
	}

	public static bool operator !=(PackedPoint left, PackedPoint right)
	{
		return !(left == right);
	}

	/// <summary>
	/// Reverses ToPacked: the high 32 bits become x and the low 32 bits become y.
	/// </summary>
	public static void Unpack(long packed, out int x, out int y)
	{
		x = (int)(packed >> 32);
		y = (int)(packed & 0xFFFFFFFFu);
	}

	public static PackedPoint Add(PackedPoint point, DataSource2 size)
	{
		return new PackedPoint(point.GetX() + size.GetWidth(), point.GetY() + size.v());
	}

	public static PackedPoint Subtract(PackedPoint point, DataSource2 size)
	{
		return new PackedPoint(point.GetX() - size.GetWidth(), point.GetY() - size.v());
	}

	/// <summary>
	/// The three converters drop fractions differently: for -1.5, ceiling gives -1, Math.Round
	/// (round-half-to-even by default) gives -2, and truncation gives -1.
	/// </summary>
	public static PackedPoint FromPointCeiling(ControlPoint point)
	{
		return new PackedPoint((int)Math.Ceiling(point.GetX()), (int)Math.Ceiling(point.v()));
	}

	public static PackedPoint FromPointRound(ControlPoint point)
	{
		return new PackedPoint((int)Math.Round(point.GetX()), (int)Math.Round(point.v()));
	}

	public static PackedPoint FromPointTruncate(ControlPoint point)
	{
		return new PackedPoint((int)point.GetX(), (int)point.v());
	}

	public void AddPoint(PackedPoint other)
	{
		Offset(other.GetX(), other.GetY());
	}

	public void Offset(int dx, int dy)
	{
		SetX(GetX() + dx);
		SetY(GetY() + dy);
	}

	public override bool Equals(object obj)
	{
		if (!(obj is PackedPoint other))
		{
			return false;
		}
		return (other.GetX() == GetX()) & (other.GetY() == GetY());
	}

	public long ToPacked()
	{
		// y is cast to uint first so that sign extension cannot overwrite x's bits; (1, -1) packs
		// to 0x00000001FFFFFFFF.
		return (long)x << 32 | (uint)y;
	}

	public override int GetHashCode()
	{
		// Equal points get equal hashes, but points with swapped coordinates, such as (2, 5) and
		// (5, 2), collide.
		return x ^ y;
	}

	public override string ToString()
	{
		return string.Format(CultureInfo.CurrentCulture, ToStringFormat, x, y);
	}

	private static int LowWord(int value)
	{
		return value & 0xFFFF;
	}

	private static int HighWord(int value)
	{
		return (value >> 16) & 0xFFFF;
	}
}
