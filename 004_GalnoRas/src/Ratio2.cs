/*
 * Holds a ratio as two ints, read from or written to an 8-byte layout: the numerator is in the
 * first four bytes and the denominator in the next four, both in BitConverter's platform byte
 * order. Through IValueHolder2 the numerator acts as Value and the denominator as Tag. The numeric
 * getters divide the two and round to two decimals.
 */
using System;

internal sealed class Ratio2 : IValueHolder2
{
	private int numerator;

	private int denominator;

	internal Ratio2(byte[] firstLength)
	{
		// The array needs at least 8 bytes; Array.Copy throws on shorter input, and bytes past the
		// eighth are ignored.
		byte[] array = new byte[4];
		byte[] array2 = new byte[4];
		Array.Copy(firstLength, 0, array, 0, 4);
		Array.Copy(firstLength, 4, array2, 0, 4);
		Numerator(BitConverter.ToInt32(array, 0));
		Denominator(BitConverter.ToInt32(array2, 0));
	}

	internal Ratio2(int firstLength, int second)
	{
		Numerator(firstLength);
		Denominator(second);
	}

	public object Value()
	{
		return Numerator();
	}

	public void SetValue(object value)
	{
		// Values that are not a boxed int are ignored without error; SetTag behaves the same.
		if (value is int)
		{
			Numerator((int)value);
		}
	}

	public object Tag()
	{
		return Denominator();
	}

	public void SetTag(object value)
	{
		if (value is int)
		{
			Denominator((int)value);
		}
	}

	internal int Numerator()
	{
		return numerator;
	}

	internal void Numerator(int value)
	{
		numerator = value;
	}

	internal int Denominator()
	{
		return denominator;
	}

	internal void Denominator(int value)
	{
		denominator = value;
	}

	public double DoubleValue()
	{
		// Example: 1 and 3 give 0.33; a zero denominator yields an infinity or NaN here, while
		// DecimalValue throws DivideByZeroException.
		return Math.Round(Convert.ToDouble(Numerator()) / Convert.ToDouble(Denominator()), 2);
	}

	public decimal DecimalValue()
	{
		return Math.Round(Convert.ToDecimal(Numerator()) / Convert.ToDecimal(Denominator()), 2);
	}

	public float FloatValue()
	{
		return (float)Math.Round(Convert.ToDouble(Numerator()) / Convert.ToDouble(Denominator()), 2);
	}

	public string Interpret(string unsignedShortSeparator)
	{
		int num = Numerator();
		// Numerator, separator, then denominator: 1, 3 and a slash give 1/3.
		string result = num.ToString() + unsignedShortSeparator;
		num = Denominator();
		result += num.ToString();
		return result;
	}

	public override string ToString()
	{
		return Interpret("/");
	}

	public byte[] ToByteArray()
	{
		// Same layout the byte constructor reads, so a round trip restores both values.
		byte[] array = new byte[8]
		{
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		};
		byte[] bytes = BitConverter.GetBytes(Numerator());
		byte[] bytes2 = BitConverter.GetBytes(Denominator());
		Array.Copy(bytes, 0, array, 0, 4);
		Array.Copy(bytes2, 0, array, 4, 4);
		return array;
	}
}
