using System;
using System.Globalization;

[Serializable]
internal struct Offset {
	/// <summary>
	/// An offset with zero (0, 0) elements.
	/// </summary>
	private static readonly Offset zero = default(Offset);
	/// <summary>
	/// The first element of this offset.
	/// </summary>
	private float x;
	/// <summary>
	/// The second element of this offset.
	/// </summary>
	private float y;

	public Offset(float x, float y) {
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// The zero offset is the default value, with both elements 0.
	/// </summary>
	public static Offset GetZero() {
		return zero;
	}

	[FieldOrProperty] public bool IsZero {
		get {
			// -0f equals 0, so negative zeros also count as zero.
			if (this.x == 0) {
				return this.y == 0;
			}
			return false;
		}
	}

	public float GetX() {
		return this.x;
	}

	public void SetX(float x) {
		this.x = x;
	}

	public float GetY() {
		return this.y;
	}

	public void SetY(float y) {
		this.y = y;
	}

	/// <summary>
	/// Adds two vectors together.
	/// </summary>
	public static Offset operator +(Offset v1, GridPoint v2) {
		return AddQi(v1, v2);
	}

	/// <summary>
	/// Subtracts the second vector from the first.
	/// </summary>
	public static Offset operator -(Offset v1, GridPoint v2) {
		return SubtractQi(v1, v2);
	}

	/// <summary>
	/// Adds two vectors together.
	/// </summary>
	public static Offset operator +(Offset v1, FloatPoint v2) {
		return AddDi(v1, v2);
	}

	/// <summary>
	/// Subtracts the second vector from the first.
	/// </summary>
	public static Offset operator -(Offset v1, FloatPoint v2) {
		return SubtractDi(v1, v2);
	}

	/// <summary>
	/// Exact float comparison. NaN never equals itself, so an offset containing NaN is unequal even
	/// to itself.
	/// </summary>
	public static bool operator ==(Offset v1, Offset v2) {
		return v1.GetX() == v2.GetX() && v1.GetY() == v2.GetY();
	}

	public static bool operator !=(Offset v1, Offset v2) {
		return !(v1 == v2);
	}

	public static Offset AddQi(Offset v1, GridPoint v2) {
		return new Offset(v1.GetX() + v2.GetX(), v1.GetY() + v2.GetY());
	}

	public static Offset SubtractQi(Offset v1, GridPoint v2) {
		return new Offset(v1.GetX() - v2.GetX(), v1.GetY() - v2.GetY());
	}

	/// <summary>
	/// FloatPoint supplies x through GetX() and y through v().
	/// </summary>
	public static Offset AddDi(Offset v1, FloatPoint v2) {
		return new Offset(v1.GetX() + v2.GetX(), v1.GetY() + v2.v());
	}

	public static Offset SubtractDi(Offset v1, FloatPoint v2) {
		return new Offset(v1.GetX() - v2.GetX(), v1.GetY() - v2.v());
	}

	/// <summary>
	/// Returns a boolean indicating whether the given object is equal to this instance.
	/// </summary>
	/// <returns>Whether the two offsets are equal.</returns>
	public override bool Equals(object obj) {
		if (!(obj is Offset)) {
			return false;
		}
		Offset o = (Offset)obj;
		if (o.GetX() == this.GetX()) {
			return o.GetY() == this.GetY();
		}
		return false;
	}

	public override int GetHashCode() {
		// Each element is truncated to int and packed into 16 bits. Example: (3.7, -1) gives
		// 0x0003FFFF. Distinct offsets such as (0.2, 0) and (0.4, 0) share a hash.
		return (((int)this.x << 16) | ((int)this.y & 0xffff));
	}

	public override string ToString() {
		// The format uses the current culture, so the decimal separator depends on the thread's
		// culture.
		return string.Format(CultureInfo.CurrentCulture, od.gci, this.x, this.y);
	}
}
