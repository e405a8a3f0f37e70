/// <summary>
/// Immutable pair of floats tagged ValueKind5.FloatPair; ToString formats both through a resource
/// format string using WeightedOwner.Culture rather than the current thread's culture.
/// </summary>
internal sealed class FloatPairValue3 : ResultBase
{
	private readonly float first;
	private readonly float second;
	public FloatPairValue3(float first, float second)
		: base(ValueKind5.FloatPair)
	{
		this.first = first;
		this.second = second;
	}

	public float GetFirst()
	{
		return first;
	}

	public float GetSecond()
	{
		return second;
	}

	public override string ToString()
	{
		return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923582331), (object)GetFirst(), (object)GetSecond());
	}
}
