/*
 * Integer x/y value type with componentwise add and subtract, conversions to FloatPoint and
 * Extent, and three ways to build one from a FloatPoint: ceiling, truncation or rounding. Equality
 * compares both fields, and the hash combines them by XOR.
 */
using System;
using System.Globalization;

[Serializable]
internal struct GridPoint {
	/// <summary>
	/// Format pattern loaded from ResourceStrings by numeric id; ToString passes x then y as its
	/// two arguments.
	/// </summary>
	static internal readonly string FormatString = ResourceStrings.GetString(-1405837654);
	
	private static readonly GridPoint empty;
	private int x;
	private int y;
	
	static GridPoint() {
		// The default struct has both fields zero, so Empty is (0,0) and reports IsEmpty as true.
		empty = new GridPoint();
	}
	
	/// <summary>
	/// Takes GetX() as x and v() as y of the extent.
	/// </summary>
	public GridPoint(
		Extent size) {
		this.x		= size.GetX();
		y		= size.v();
	}
	
	public GridPoint(int width, int height) {
		this.x		= width;
		y	= height;
	}
	
	[FieldOrProperty]
	public static GridPoint Empty {
		get {
			return empty;
		}
	}
	
	[FieldOrProperty]
	public bool IsEmpty {
		get {
			return x == 0 && y == 0;
		}
	}
	
	public int GetX() {
		return x;
	}
	
	public void SetX(int value) {
		x = value;
	}
	
	public int GetY() {
		return y;
	}
	
	public void SetY(int value) {
		y = value;
	}
	
	public static implicit operator FloatPoint(GridPoint p) {
		return new FloatPoint(p.GetX(), p.GetY());
	}
	
	public static explicit operator Extent(GridPoint p) {
		return new Extent(p.GetX(), p.GetY());
	}
	
	public static GridPoint operator +(GridPoint pt1, GridPoint pt2) {
		return Add(pt1, pt2);
	}
	
	public static GridPoint operator -(GridPoint pt1, GridPoint pt2) {
		return Subtract(pt1, pt2);
	}
	
	public static bool operator ==(GridPoint left, GridPoint right) {
		return left.GetX() == right.GetX() && left.GetY() == right.GetY();
	}
	
	public static bool operator !=(GridPoint left, GridPoint right) {
		return !(left == right);
	}
	
	public static GridPoint Add(GridPoint pt1, GridPoint pt2) {
		return new GridPoint(pt1.GetX() + pt2.GetX(), pt1.GetY() + pt2.GetY());
	}
	
	public static GridPoint FromFloatCeiling(FloatPoint value) {
		// Rounds each component up before the cast, e.g. 1.2 becomes 2 and -1.2 becomes -1.
		return new GridPoint((int) Math.Ceiling(value.GetX()), (int) Math.Ceiling(value.v()));
	}
	
	public static GridPoint Subtract(GridPoint pt1, GridPoint pt2) {
		return new GridPoint(pt1.GetX() - pt2.GetX(), pt1.GetY() - pt2.GetY());
	}
	
	public static GridPoint FromFloatTruncate(FloatPoint value) {
		// The cast truncates toward zero, e.g. 1.7 becomes 1 and -1.7 becomes -1.
		return new GridPoint((int) value.GetX(), (int) value.v());
	}
	
	public static GridPoint FromFloatRound(FloatPoint value) {
		// Math.Round uses round-half-to-even by default, so 2.5 becomes 2 while 3.5 becomes 4.
		return new GridPoint((int) Math.Round(value.GetX()), (int) Math.Round(value.v()));
	}
	
	public override bool Equals(object obj) {
		// Null or any boxed value of another type is never equal.
		if (!(obj is GridPoint)) {
			return false;
		}
		
		GridPoint comp = (GridPoint) obj;
		
		return comp.x == x && comp.y == this.y;
	}
	
	public override int GetHashCode() {
		// Equal points give equal hashes, but swapped ones collide too: (1,2) and (2,1) both hash
		// to 3.
		return x ^ y;
	}
	
	public override string ToString() {
		return string.Format(CultureInfo.CurrentCulture, FormatString, x, this.y);
	}
}
