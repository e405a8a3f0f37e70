/*
 * Stores an immutable fixed-point number as an Hzb value paired with a non-negative scale;
 * FromBigInteger shows that Ea(scale) places a whole number at that scale. Operations between two
 * instances need equal scales, which CheckScale enforces. Overloads that take a plain Hzb mostly
 * bring it to this scale first. Floor, Round and the integer conversions turn the number back into
 * an Hzb, and ToString prints an integer part and a fraction part joined by a dot.
 */
using System;
using System.Text;

internal sealed class FixedPointDecimal
{
	private readonly Hzb value;

	/// <summary>
	/// Never negative: the public constructor and AdjustScale both reject negative scales.
	/// </summary>
	private readonly int scale;

	public FixedPointDecimal(Hzb value, int scale)
	{
		if (scale < 0)
		{
			throw new ArgumentException(iEb.i(-612680091));
		}
		this.value = value;
		this.scale = scale;
	}

	private FixedPointDecimal(FixedPointDecimal other)
	{
		this.value = other.value;
		this.scale = other.scale;
	}

	/// <summary>
	/// Takes a whole number and applies Ea(scale), whereas the constructor takes a value that is
	/// already scaled.
	/// </summary>
	public static FixedPointDecimal FromBigInteger(Hzb value, int scale)
	{
		return new FixedPointDecimal(value.Ea(scale), scale);
	}

	private void CheckScale(FixedPointDecimal other)
	{
		if (this.scale != other.scale)
		{
			throw new ArgumentException(iEb.i(-612680123));
		}
	}

	public FixedPointDecimal AdjustScale(int newScale)
	{
		if (newScale < 0)
		{
			throw new ArgumentException(iEb.i(-612680091));
		}
		if (newScale == this.scale)
		{
			// Returning this is possible because the readonly fields never change after
			// construction.
			return this;
		}
		// For example, going from scale 2 to scale 5 passes 3 to Ea, and lowering the scale passes
		// a negative count.
		return new FixedPointDecimal(this.value.Ea(newScale - this.scale), newScale);
	}

	public FixedPointDecimal Add(FixedPointDecimal other)
	{
		this.CheckScale(other);
		return new FixedPointDecimal(this.value.M(other.value), this.scale);
	}

	public FixedPointDecimal Add(Hzb other)
	{
		return new FixedPointDecimal(this.value.M(other.Ea(this.scale)), this.scale);
	}

	public FixedPointDecimal Negate()
	{
		return new FixedPointDecimal(this.value.G(), this.scale);
	}

	/// <summary>
	/// Equal scales are still enforced, through the Add call.
	/// </summary>
	public FixedPointDecimal Subtract(FixedPointDecimal other)
	{
		return this.Add(other.Negate());
	}

	public FixedPointDecimal Subtract(Hzb other)
	{
		return new FixedPointDecimal(this.value.X(other.Ea(this.scale)), this.scale);
	}

	public FixedPointDecimal Multiply(FixedPointDecimal other)
	{
		this.CheckScale(other);
		// The result carries scale + scale, so two scale-8 operands give a scale-16 result; use
		// AdjustScale to get back to scale 8.
		return new FixedPointDecimal(this.value.V(other.value), this.scale + this.scale);
	}

	public FixedPointDecimal Multiply(Hzb other)
	{
		// Unlike the other Hzb overloads, other is not passed through Ea, and the scale stays the
		// same.
		return new FixedPointDecimal(this.value.V(other), this.scale);
	}

	public FixedPointDecimal Divide(FixedPointDecimal other)
	{
		this.CheckScale(other);
		// The dividend is passed through Ea(scale) before P, and the quotient is given the shared
		// scale.
		Hzb hzb = this.value.Ea(this.scale);
		return new FixedPointDecimal(hzb.P(other.value), this.scale);
	}

	public FixedPointDecimal Divide(Hzb other)
	{
		return new FixedPointDecimal(this.value.P(other), this.scale);
	}

	/// <summary>
	/// Applies Ea(count) to the value but keeps the same scale.
	/// </summary>
	public FixedPointDecimal ShiftLeft(int count)
	{
		return new FixedPointDecimal(this.value.Ea(count), this.scale);
	}

	public int CompareTo(FixedPointDecimal other)
	{
		this.CheckScale(other);
		return this.value.la(other.value);
	}

	public int CompareTo(Hzb other)
	{
		return this.value.la(other.Ea(this.scale));
	}

	public Hzb Floor()
	{
		return this.value.Fa(this.scale);
	}

	public Hzb Round()
	{
		// Adds a scale-1 constant built from Hzb.g, moved to this scale, and then floors the sum.
		FixedPointDecimal obj = new FixedPointDecimal(Hzb.g, 1);
		return this.Add(obj.AdjustScale(this.scale)).Floor();
	}

	public int ToInt32()
	{
		return this.Floor().da();
	}

	public long ToInt64()
	{
		return this.Floor().ta();
	}

	public int GetScale()
	{
		return this.scale;
	}

	public override string ToString()
	{
		// With scale 0 there is no fraction, so there is no dot and only the value's own string is
		// returned.
		if (this.scale == 0)
		{
			return this.value.ToString();
		}
		Hzb hzb = this.Floor();
		Hzb hzb2 = this.value.X(hzb.Ea(this.scale));
		if (this.value.ea() < 0 && !hzb2.Equals(Hzb.f))
		{
			hzb2 = Hzb.g.Ea(this.scale).X(hzb2);
		}
		if (hzb.ea() == -1 && !hzb2.Equals(Hzb.f))
		{
			hzb = hzb.M(Hzb.g);
		}
		string text = hzb.ToString();
		char[] array = new char[this.scale];
		string text2 = hzb2.Ua(2);
		int length = text2.Length;
		// Left-pads the digits with '0' to exactly scale characters, so scale 4 and digits "11"
		// give "0011"; the digit string must not be longer than scale.
		int num = this.scale - length;
		for (int i = 0; i < num; i++)
		{
			array[i] = '0';
		}
		for (int i = 0; i < length; i++)
		{
			array[num + i] = text2[i];
		}
		string value = new string(array);
		StringBuilder stringBuilder = new StringBuilder(text);
		stringBuilder.Append('.');
		stringBuilder.Append(value);
		return stringBuilder.ToString();
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		if (!(obj is FixedPointDecimal other))
		{
			return false;
		}
		// Both value and scale must match, so the same number stored at two scales is unequal
		// here, and CompareTo throws for such a pair.
		return this.value.Equals(other.value) && this.scale == other.scale;
	}

	public override int GetHashCode()
	{
		return this.value.GetHashCode() ^ this.scale;
	}
}
