[StringValue]
internal sealed class FixedPoint
{
	private int integerPart;
	private int fraction;

	public FixedPoint(int fi, int fib)
	{
		SetInteger(fi);
		SetFraction(fib);
	}

	public FixedPoint(long f29Bits)
	{
		SetInteger((int) (f29Bits >> 16));
		SetFraction((int) (f29Bits & 0x0000FFFF));
	}

	/// <summary>
	/// Only values in [0, 65536) are accepted, and the fraction is rounded to the nearest unit: 2.5
	/// gives integer 2 and fraction 32768.
	/// </summary>
	public FixedPoint(double number)
	{
		if (number >= 65536d)
			throw new System.OverflowException();
		if (number < 0d)
			throw new System.OverflowException();

		SetInteger((int) number);
		SetFraction((int) ((number - GetInteger()) * 65536d + 0.5));
	}

	public int GetInteger()
	{
		return integerPart;
	}

	public void SetInteger(int value)
	{
		integerPart = value;
	}

	public int GetFraction()
	{
		return fraction;
	}

	public void SetFraction(int value)
	{
		fraction = value;
	}

	public double ToDouble()
	{
		return GetInteger() + GetFraction() / 65536d;
	}
}
