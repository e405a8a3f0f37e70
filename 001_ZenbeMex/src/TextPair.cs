/// <summary>
/// An immutable pair of strings; Copy returns a MemberwiseClone, which shares both string
/// references with the original.
/// </summary>
internal sealed class TextPair
{
	private readonly string firstValue;
	private readonly string secondValue;
	internal TextPair(string firstValue, string secondValue)
	{
		this.firstValue = firstValue;
		this.secondValue = secondValue;
	}

	internal string FirstValue()
	{
		return this.firstValue;
	}

	internal string SecondValue()
	{
		return this.secondValue;
	}

	internal TextPair Copy()
	{
		return (TextPair)this.MemberwiseClone();
	}

}
