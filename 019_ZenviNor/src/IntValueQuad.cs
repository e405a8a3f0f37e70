/// <summary>
/// Immutable holder for four integers: the constructor stores them in order into readonly fields,
/// and each getter returns one unchanged.
/// </summary>
internal sealed class IntValueQuad
{
	private readonly int firstValue;

	private readonly int secondValue;

	private readonly int thirdValue;

	private readonly int fourthValue;

	public IntValueQuad(int first, int second, int third, int fourth)
	{
		firstValue = first;
		secondValue = second;
		thirdValue = third;
		fourthValue = fourth;
	}

	public int GetFirstValue()
	{
		return firstValue;
	}

	public int GetSecondValue()
	{
		return secondValue;
	}

	public int GetThirdValue()
	{
		return thirdValue;
	}

	public int GetFourthValue()
	{
		return fourthValue;
	}
}
