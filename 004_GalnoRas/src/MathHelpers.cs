/// <summary>
/// Gives subclasses negate, minimum and maximum on NumericValue3 by casting to int, applying the
/// operation and casting back; Minimum of values 3 and 5 gives 3.
/// </summary>
internal abstract class MathHelpers
{
	protected static NumericValue3 Negate(NumericValue3 value)
	{
		int result = (int)value * -1;
		return (NumericValue3)result;
	}

	protected static NumericValue3 Minimum(NumericValue3 first, NumericValue3 second)
	{
		int result = System.Math.Min((int)first, (int)second);
		return (NumericValue3)result;
	}

	protected static NumericValue3 Maximum(NumericValue3 first, NumericValue3 second)
	{
		int result = System.Math.Max((int)first, (int)second);
		return (NumericValue3)result;
	}
}
