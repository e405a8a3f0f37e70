/// <summary>
/// Holds two Dimensions values, set by the constructor and replaceable one at a time through the
/// matching getters and setters.
/// </summary>
internal sealed class ValuePair3
{
	private Dimensions first;
	private Dimensions second;

	internal ValuePair3(Dimensions a, Dimensions b)
	{
		this.first = a;
		this.second = b;
	}

	internal Dimensions GetFirst()
	{
		return this.first;
	}

	internal void SetFirst(Dimensions a)
	{
		this.first = a;
	}

	internal Dimensions GetSecond()
	{
		return second;
	}

	internal void SetSecond(Dimensions a)
	{
		second = a;
	}
}
