/*
 * Holds a 4×4 double matrix for 3D points, using row vectors: a point (x, y, z, 1) multiplies the
 * matrix from the left, so row 4 holds the translation and column 4 the projective terms. A bit
 * mask in state records which parts differ from identity, and TransformPoint and Multiply switch
 * on it to skip zero terms. Rotate, Translate and Multiply each append their transform after the
 * existing one. The factory methods build perspective and shear matrices.
 */
using System;
using System.Drawing;
using System.Runtime;

internal sealed class TransformMatrix2
{
	private double m11;

	private double m12;

	private double m13;

	private double m14;

	private double m21;

	private double m22;

	private double m23;

	private double m24;

	private double m31;

	private double m32;

	private double m33;

	private double m34;

	private double m41;

	private double m42;

	private double m43;

	private double m44;

	/// <summary>
	/// Bit 1 is set when m41..m43 are non-zero, bit 8 when m14, m24 or m34 is non-zero, and bit 16
	/// when m44 is not 1. For the upper 3×3 block, 2 means diagonal-only scaling, 4 means
	/// off-diagonal terms with an all-zero diagonal, and 6 means both; 0 is identity.
	/// </summary>
	private int state;

	public TransformMatrix2()
	{
		this.m33 = 1;
		this.m22 = 1;
		this.m11 = 1;
		this.m44 = 1;
	}

	/// <summary>
	/// Entries are given row by row, and UpdateState then derives the flag bits from them.
	/// </summary>
	public TransformMatrix2(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24, double m31, double m32, double m33, double m34, double m41, double m42, double m43, double m44)
	{
		this.m11 = m11;
		this.m12 = m12;
		this.m13 = m13;
		this.m14 = m14;
		this.m21 = m21;
		this.m22 = m22;
		this.m23 = m23;
		this.m24 = m24;
		this.m31 = m31;
		this.m32 = m32;
		this.m33 = m33;
		this.m34 = m34;
		this.m41 = m41;
		this.m42 = m42;
		this.m43 = m43;
		this.m44 = m44;
		this.UpdateState();
	}

	/// <summary>
	/// Row 3 becomes (x·f, y·f, 0, f) with f = −1 / origin.ytp(), so a point's z drives both its
	/// x/y shift and its divisor w, and its output z is 0. With ytp() = 100, f is −0.01, and a
	/// point at z = 50 gets w = |50·(−0.01) + 1| = 0.5, which doubles its shifted x and y.
	/// </summary>
	public static TransformMatrix2 CreatePerspectiveAt(ElementRef origin, PointF point)
	{
		double x = (double)point.X + origin.ytn();
		double y = (double)point.Y + origin.yto();
		double factor = -1d / origin.ytp();
		return new TransformMatrix2(1, 0, 0, 0, 0, 1, 0, 0, x * factor, y * factor, 0, factor, 0, 0, 0, 1);
	}

	/// <summary>
	/// A zero angle gives the identity. Otherwise half the cosine and sine of π − aswf(angle) are
	/// stored negated in m31 and m32, shearing x and y by z. If aswf yields π/2, offsetY is 0.5 and
	/// a point's y drops by half its z.
	/// </summary>
	public static TransformMatrix2 CreateFromAngleOffset(double angle)
	{
		double offsetX = 0;
		double offsetY = 0;
		if (angle != 0)
		{
			double radians = 3.141592653589793 - FloatComparer.aswf(angle);
			offsetX = Math.Cos(radians) / 2;
			offsetY = Math.Sin(radians) / 2;
		}
		return new TransformMatrix2(1, 0, 0, 0, 0, 1, 0, 0, -offsetX, -offsetY, 0, 0, 0, 0, 0, 1);
	}

	/// <summary>
	/// Adding to row 4 makes the shift apply after the existing mapping. When bit 1 is clear the
	/// values are assigned instead, and only bit 1 is set; the other bits are not recomputed.
	/// </summary>
	public void Translate(double x, double y, double z)
	{
		if ((this.state & 1) == 1)
		{
			this.m41 = this.m41 + x;
			this.m42 = this.m42 + y;
			this.m43 = this.m43 + z;
			return;
		}
		this.m41 = x;
		this.m42 = y;
		this.m43 = z;
		this.state = this.state | 1;
	}

	/// <summary>
	/// Rotations are applied as Y, then X, then Z, each appended after the current mapping, and a
	/// zero angle skips its step. Because rotations do not commute, reordering these steps changes
	/// the result.
	/// </summary>
	public void Rotate(double x, double y, double z)
	{
		if (y != 0)
		{
			this.RotateY(y);
		}
		if (x != 0)
		{
			this.RotateX(x);
		}
		if (z != 0)
		{
			this.RotateZ(z);
		}
	}

	/// <summary>
	/// For each of the four rows, columns 2 and 3 (a, b) become (cos·a − sin·b, sin·a + cos·b), so
	/// the translation row turns along with the points. When cos is exactly 1, the matrix and its
	/// flags are left untouched.
	/// </summary>
	private void RotateX(double angle)
	{
		double radians = FloatComparer.aswf(angle);
		double sin = Math.Sin(radians);
		double cos = Math.Cos(radians);
		if (cos != 1)
		{
			double first = this.m12;
			double second = this.m13;
			this.m12 = cos * first - sin * second;
			this.m13 = sin * first + cos * second;
			first = this.m22;
			second = this.m23;
			this.m22 = cos * first - sin * second;
			this.m23 = sin * first + cos * second;
			first = this.m32;
			second = this.m33;
			this.m32 = cos * first - sin * second;
			this.m33 = sin * first + cos * second;
			first = this.m42;
			second = this.m43;
			this.m42 = cos * first - sin * second;
			this.m43 = sin * first + cos * second;
			this.UpdateState();
		}
	}

	/// <summary>
	/// Follows the same pattern in the x–z plane, with the sine signs mirrored.
	/// </summary>
	private void RotateY(double angle)
	{
		double radians = FloatComparer.aswf(angle);
		double sin = Math.Sin(radians);
		double cos = Math.Cos(radians);
		if (cos != 1)
		{
			double first = this.m11;
			double second = this.m13;
			this.m11 = cos * first + sin * second;
			this.m13 = -sin * first + cos * second;
			first = this.m21;
			second = this.m23;
			this.m21 = cos * first + sin * second;
			this.m23 = -sin * first + cos * second;
			first = this.m31;
			second = this.m33;
			this.m31 = cos * first + sin * second;
			this.m33 = -sin * first + cos * second;
			first = this.m41;
			second = this.m43;
			this.m41 = cos * first + sin * second;
			this.m43 = -sin * first + cos * second;
			this.UpdateState();
		}
	}

	/// <summary>
	/// Follows the same pattern in the x–y plane, mixing columns 1 and 2.
	/// </summary>
	private void RotateZ(double angle)
	{
		double radians = FloatComparer.aswf(angle);
		double sin = Math.Sin(radians);
		double cos = Math.Cos(radians);
		if (cos != 1)
		{
			double first = this.m11;
			double second = this.m12;
			this.m11 = cos * first - sin * second;
			this.m12 = sin * first + cos * second;
			first = this.m21;
			second = this.m22;
			this.m21 = cos * first - sin * second;
			this.m22 = sin * first + cos * second;
			first = this.m31;
			second = this.m32;
			this.m31 = cos * first - sin * second;
			this.m32 = sin * first + cos * second;
			first = this.m41;
			second = this.m42;
			this.m41 = cos * first - sin * second;
			this.m42 = sin * first + cos * second;
			this.UpdateState();
		}
	}

	/// <summary>
	/// Works in place, and an end past the array is clamped: start 2 with count 10 on 5 elements
	/// touches indices 2..4.
	/// </summary>
	public void TransformRange(ElementRef[] points, int start, int count)
	{
		int end = start + count;
		if (end > points.Length)
		{
			end = points.Length;
		}
		for (int i = start; i < end; i++)
		{
			points[i] = this.TransformPoint(points[i]);
		}
	}

	/// <summary>
	/// w is 1 unless bit 8 or 16 is set; then it is the absolute dot product of (x, y, z, 1) with
	/// column 4, and a zero w returns an unchanged copy. The low three bits pick a formula without
	/// the zero terms: with m11 = m22 = m33 = 2 and m41 = 5 (state 3), (1, 1, 1) maps to (7, 2, 2)
	/// before the division by w.
	/// </summary>
	public ElementRef TransformPoint(ElementRef point)
	{
		double x;
		double y;
		double z;
		ElementRef result = new ElementRef(point.ytn(), point.yto(), point.ytp());
		int flags = this.state;
		x = result.ytn();
		y = result.yto();
		z = result.ytp();
		double w = ((flags & 24) == 0 ? 1 : Math.Abs(x * this.m14 + y * this.m24 + z * this.m34 + this.m44));
		if (w == 0)
		{
			return new ElementRef(x, y, z);
		}
		flags = flags & 7;
		switch (flags)
		{
			default:
			{
				TransformMatrix2.ThrowMissingCase();
				break;
			}
			case 7:
			{
				result = new ElementRef((x * this.m11 + y * this.m21 + z * this.m31) + this.m41, (x * this.m12 + y * this.m22 + z * this.m32) + this.m42, (x * this.m13 + y * this.m23 + z * this.m33) + this.m43);
				break;
			}
			case 6:
			{
				result = new ElementRef(x * this.m11 + y * this.m21 + z * this.m31, x * this.m12 + y * this.m22 + z * this.m32, x * this.m13 + y * this.m23 + z * this.m33);
				break;
			}
			case 5:
			{
				// Diagonal terms are dropped because bit 4 alone means the diagonal is all zero.
				result = new ElementRef(y * this.m21 + z * this.m31 + this.m41, x * this.m12 + z * this.m32 + this.m42, x * this.m13 + y * this.m23 + this.m43);
				break;
			}
			case 4:
			{
				result = new ElementRef(y * this.m21 + z * this.m31, x * this.m12 + z * this.m32, x * this.m13 + y * this.m23);
				break;
			}
			case 3:
			{
				result = new ElementRef(x * this.m11 + this.m41, y * this.m22 + this.m42, z * this.m33 + this.m43);
				break;
			}
			case 2:
			{
				result = new ElementRef(x * this.m11, y * this.m22, z * this.m33);
				break;
			}
			case 1:
			{
				result = new ElementRef(x + this.m41, y + this.m42, z + this.m43);
				break;
			}
			case 0:
			{
				break;
			}
		}
		result.ytn(result.ytn() / w);
		result.yto(result.yto() / w);
		result.ytp(result.ytp() / w);
		return result;
	}

	public void TransformAll(ElementRef[] points)
	{
		this.TransformRange(points, 0, points.Length);
	}

	/// <summary>
	/// Replaces this with this × other, so other's mapping runs after this one; a null other
	/// changes nothing. For example, scaling by 2 (state 2) and then multiplying by a translation
	/// (3, 0, 0) gives row 4 = (3, 0, 0, 1), so (1, 0, 0) maps to (5, 0, 0).
	/// </summary>
	public void Multiply(TransformMatrix2 other)
	{
		if (other == null)
		{
			return;
		}
		int flags = this.state;
		int otherFlags = other.state;
		double o11 = other.m11;
		double o21 = other.m21;
		double o31 = other.m31;
		double o41 = other.m41;
		double o12 = other.m12;
		double o22 = other.m22;
		double o32 = other.m32;
		double o42 = other.m42;
		double o13 = other.m13;
		double o23 = other.m23;
		double o33 = other.m33;
		double o43 = other.m43;
		double o14 = other.m14;
		double o24 = other.m24;
		double o34 = other.m34;
		double o44 = other.m44;
		// Without bits 1 and 16, this row 4 is (0, 0, 0, 1), so the product row is just other's
		// row 4.
		if ((flags & 17) == 0)
		{
			this.m41 = o41;
			this.m42 = o42;
			this.m43 = o43;
			this.m44 = o44;
		}
		else
		{
			double x = this.m41;
			double y = this.m42;
			double z = this.m43;
			double w = this.m44;
			this.m41 = x * o11 + y * o21 + z * o31 + w * o41;
			this.m42 = x * o12 + y * o22 + z * o32 + w * o42;
			this.m43 = x * o13 + y * o23 + z * o33 + w * o43;
			this.m44 = x * o14 + y * o24 + z * o34 + w * o44;
		}
		// How the top three rows are combined depends on this block's kind. Case 2 scales each of
		// other's rows by one diagonal entry, case 4 combines other's rows using only the
		// off-diagonal entries, and case 6 takes full row products.
		flags = flags & 6;
		switch (flags)
		{
			case 2:
			{
				double scale = this.m11;
				this.m11 = scale * o11;
				this.m12 = scale * o12;
				this.m13 = scale * o13;
				this.m14 = scale * o14;
				scale = this.m22;
				this.m21 = scale * o21;
				this.m22 = scale * o22;
				this.m23 = scale * o23;
				this.m24 = scale * o24;
				scale = this.m33;
				this.m31 = scale * o31;
				this.m32 = scale * o32;
				this.m33 = scale * o33;
				this.m34 = scale * o34;
				break;
			}
			case 4:
			{
				double first = this.m12;
				double second = this.m13;
				this.m11 = first * o21 + second * o31;
				this.m12 = first * o22 + second * o32;
				this.m13 = first * o23 + second * o33;
				this.m14 = first * o24 + second * o34;
				first = this.m21;
				second = this.m23;
				this.m21 = first * o11 + second * o31;
				this.m22 = first * o12 + second * o32;
				this.m23 = first * o13 + second * o33;
				this.m24 = first * o14 + second * o34;
				first = this.m31;
				second = this.m32;
				this.m31 = first * o11 + second * o21;
				this.m32 = first * o12 + second * o22;
				this.m33 = first * o13 + second * o23;
				this.m34 = first * o14 + second * o24;
				break;
			}
			case 6:
			{
				double first = this.m11;
				double second = this.m12;
				double third = this.m13;
				double fourth = this.m14;
				this.m11 = first * o11 + second * o21 + third * o31 + fourth * o41;
				this.m12 = first * o12 + second * o22 + third * o32 + fourth * o42;
				this.m13 = first * o13 + second * o23 + third * o33 + fourth * o43;
				this.m14 = first * o14 + second * o24 + third * o34 + fourth * o44;
				first = this.m21;
				second = this.m22;
				third = this.m23;
				fourth = this.m24;
				this.m21 = first * o11 + second * o21 + third * o31 + fourth * o41;
				this.m22 = first * o12 + second * o22 + third * o32 + fourth * o42;
				this.m23 = first * o13 + second * o23 + third * o33 + fourth * o43;
				this.m24 = first * o14 + second * o24 + third * o34 + fourth * o44;
				first = this.m31;
				second = this.m32;
				third = this.m33;
				fourth = this.m34;
				this.m31 = first * o11 + second * o21 + third * o31 + fourth * o41;
				this.m32 = first * o12 + second * o22 + third * o32 + fourth * o42;
				this.m33 = first * o13 + second * o23 + third * o33 + fourth * o43;
				this.m34 = first * o14 + second * o24 + third * o34 + fourth * o44;
				break;
			}
			// Other's top three rows are copied and its flag bits ORed in, returning before
			// UpdateState.
			case 0:
			{
				this.m11 = o11;
				this.m12 = o12;
				this.m13 = o13;
				this.m14 = o14;
				this.m21 = o21;
				this.m22 = o22;
				this.m23 = o23;
				this.m24 = o24;
				this.m31 = o31;
				this.m32 = o32;
				this.m33 = o33;
				this.m34 = o34;
				this.state = this.state | otherFlags;
				return;
			}
			default:
			{
				TransformMatrix2.ThrowMissingCase();
				break;
			}
		}
		this.UpdateState();
	}

	/// <summary>
	/// The constructor recomputes the flags, and the initializer then overwrites them so the copy
	/// keeps this instance's exact bits.
	/// </summary>
	public TransformMatrix2 Clone()
	{
		TransformMatrix2 clone = new TransformMatrix2(this.m11, this.m12, this.m13, this.m14, this.m21, this.m22, this.m23, this.m24, this.m31, this.m32, this.m33, this.m34, this.m41, this.m42, this.m43, this.m44)
		{
			state = this.state
		};
		return clone;
	}

	/// <summary>
	/// Lists the sixteen entries row by row, formatted with the current culture.
	/// </summary>
	public override string ToString()
	{
		string format = "{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}";
		object[] values = new object[16];
		values[0] = this.m11;
		values[1] = this.m12;
		values[2] = this.m13;
		values[3] = this.m14;
		values[4] = this.m21;
		values[5] = this.m22;
		values[6] = this.m23;
		values[7] = this.m24;
		values[8] = this.m31;
		values[9] = this.m32;
		values[10] = this.m33;
		values[11] = this.m34;
		values[12] = this.m41;
		values[13] = this.m42;
		values[14] = this.m43;
		values[15] = this.m44;
		return string.Format(format, values);
	}

	/// <summary>
	/// A 90° turn about z keeps m33 = 1 beside off-diagonal terms, which gives 6; a matrix that
	/// swaps axes with all three diagonal entries at 0 gives 4.
	/// </summary>
	private void UpdateState()
	{
		this.state = 0;
		if (this.m41 != 0 || this.m42 != 0 || this.m43 != 0)
		{
			this.state = this.state | 1;
		}
		if (this.m14 != 0 || this.m24 != 0 || this.m34 != 0)
		{
			this.state = this.state | 8;
		}
		if (this.m44 != 1)
		{
			this.state = this.state | 16;
		}
		if (this.m21 == 0 && this.m31 == 0 && this.m12 == 0 && this.m32 == 0 && this.m13 == 0 && this.m23 == 0)
		{
			if (this.m11 != 1 || this.m22 != 1 || this.m33 != 1)
			{
				this.state = this.state | 2;
			}
		}
		else
		{
			if (this.m11 == 0 && this.m22 == 0 && this.m33 == 0)
			{
				this.state = this.state | 4;
			}
			else
			{
				this.state = this.state | 6;
			}
		}
	}

	/// <summary>
	/// Sets identity values and clears state directly, without UpdateState.
	/// </summary>
	public void SetIdentity()
	{
		this.m33 = 1;
		this.m22 = 1;
		this.m11 = 1;
		this.m44 = 1;
		this.m34 = 0;
		this.m24 = 0;
		this.m14 = 0;
		this.m43 = 0;
		this.m23 = 0;
		this.m13 = 0;
		this.m42 = 0;
		this.m32 = 0;
		this.m12 = 0;
		this.m41 = 0;
		this.m31 = 0;
		this.m21 = 0;
		this.state = 0;
	}

	private static void ThrowMissingCase()
	{
		throw new InvalidOperationException("Missing case in transform state switch.");
	}

	public double GetM11()
	{
		return this.m11;
	}

	public double GetM12()
	{
		return this.m12;
	}

	public double GetM13()
	{
		return this.m13;
	}

	public double GetM14()
	{
		return this.m14;
	}

	public double GetM21()
	{
		return this.m21;
	}

	public double GetM22()
	{
		return this.m22;
	}

	public double GetM23()
	{
		return this.m23;
	}

	public double GetM24()
	{
		return this.m24;
	}

	public double GetM31()
	{
		return this.m31;
	}

	public double GetM32()
	{
		return this.m32;
	}

	public double GetM33()
	{
		return this.m33;
	}

	public double GetM43()
	{
		return this.m43;
	}

	public double GetM41()
	{
		return this.m41;
	}

	public double GetM42()
	{
		return this.m42;
	}

	/// <summary>
	/// Returns m43, the same value as GetM43.
	/// </summary>
	public double GetM43Alias()
	{
		return this.m43;
	}

	public double GetM44()
	{
		return this.m44;
	}
}
