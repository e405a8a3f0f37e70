/// <summary>
/// Holds two PairElement values, set only in the constructor.
/// </summary>
internal sealed class ItemPair2
{
	private PairElement first;

	private PairElement second;

	internal ItemPair2(PairElement first, PairElement second)
	{
		this.first = first;
		this.second = second;
	}

	public PairElement GetFirst()
	{
		return first;
	}

	public PairElement GetSecond()
	{
		return second;
	}
}
