/*
 * Holds a 2×2 linear part (m11, m12, m21, m22) and a translation (offsetX, offsetY) as six floats,
 * and compares instances by value. The setters assign directly and never call into the base class.
 * ToMatrix passes the same six values, in the same order, to a new AffineMatrix8.
 */
using System;
using System.Text;

internal sealed class AffineTransform3 : ChangeNotifier3
{
	private float m11;

	private float m12;

	private float m21;

	private float m22;

	private float offsetX;

	private float offsetY;

	internal float GetM11()
	{
		return m11;
	}

	internal void SetM11(float value)
	{
		m11 = value;
	}

	internal float GetM12()
	{
		return m12;
	}

	internal void SetM12(float value)
	{
		m12 = value;
	}

	internal float GetM21()
	{
		return m21;
	}

	internal void SetM21(float value)
	{
		m21 = value;
	}

	internal float GetM22()
	{
		return m22;
	}

	internal void SetM22(float value)
	{
		m22 = value;
	}

	internal float GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(float value)
	{
		offsetX = value;
	}

	internal float GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(float value)
	{
		offsetY = value;
	}

	/// <summary>
	/// Compares with float.Equals rather than ==, so two NaN fields count as equal and an instance
	/// holding NaN still equals an identical copy.
	/// </summary>
	private bool EqualsTransform(AffineTransform3 other)
	{
		return m11.Equals(other.m11)
			&& m12.Equals(other.m12)
			&& m21.Equals(other.m21)
			&& m22.Equals(other.m22)
			&& offsetX.Equals(other.offsetX)
			&& offsetY.Equals(other.offsetY);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}

		// The class is sealed, so the is-check admits only exact AffineTransform3 instances.
		return obj is AffineTransform3 && EqualsTransform((AffineTransform3)obj);
	}

	public override int GetHashCode()
	{
		// Folds the six field hashes in field order, multiplying by 397 before each XOR, so
		// swapping two values such as m12 and m21 usually changes the result.
		int hash = m11.GetHashCode();
		hash = (hash * 397) ^ m12.GetHashCode();
		hash = (hash * 397) ^ m21.GetHashCode();
		hash = (hash * 397) ^ m22.GetHashCode();
		hash = (hash * 397) ^ offsetX.GetHashCode();
		hash = (hash * 397) ^ offsetY.GetHashCode();
		return hash;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923732677);
		return string.Format(format, m11, m12, m21, m22, offsetX, offsetY);
	}

	internal override int GetKind()
	{
		return 24;
	}

	public AffineMatrix8 ToMatrix()
	{
		return new AffineMatrix8(m11, m12, m21, m22, offsetX, offsetY);
	}
}
