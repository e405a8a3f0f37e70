/// <summary>
/// Holds an int and a double with plain accessors. The private object-typed wrappers box on get and
/// unbox on set, so the cast throws unless the object is a boxed value of exactly that type.
/// </summary>
internal sealed class NumericValueItem : ComponentBase2
{
	private int intValue;

	private double doubleValue;

	public int GetIntValue()
	{
		return intValue;
	}

	public void SetIntValue(int A_0)
	{
		intValue = A_0;
	}

	public double GetDoubleValue()
	{
		return doubleValue;
	}

	public void SetDoubleValue(double A_0)
	{
		doubleValue = A_0;
	}

	private object GetBoxedIntValue()
	{
		return GetIntValue();
	}

	private void SetBoxedIntValue(object A_0)
	{
		SetIntValue((int)A_0);
	}

	private object GetBoxedDoubleValue()
	{
		return GetDoubleValue();
	}

	private void SetBoxedDoubleValue(object A_0)
	{
		SetDoubleValue((double)A_0);
	}
}
