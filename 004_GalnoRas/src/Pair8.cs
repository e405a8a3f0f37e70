/// <summary>
/// Mutable holder for two values of independent types; the constructor sets both, and each can be
/// read or replaced separately.
/// </summary>
sealed class Pair8<T0, T1>
{
	T0 first;
	T1 second;

	internal Pair8(T0 firstValue, T1 secondValue)
	{
		SetFirst(firstValue);
		SetSecond(secondValue);
	}

	public T0 GetFirst()
	{
		return first;
	}

	public void SetFirst(T0 value)
	{
		first = value;
	}

	public T1 GetSecond()
	{
		return second;
	}

	public void SetSecond(T1 value)
	{
		second = value;
	}
}
