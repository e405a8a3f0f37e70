/// <summary>
/// Carries a label, start index and length on a reader exception built from a counter state, and
/// formats them as a message.
/// </summary>
internal sealed class NamedRange : ReaderException
{
	public string Label;
	public int StartIndex;
	public int Length;

	public NamedRange(string label, int startIndex, int length, ICounterState counterState) : base(counterState)
	{
		Label = label;
		StartIndex = startIndex;
		Length = length;
	}

	public override string ToString()
	{
		if (Source is CharReader)
		{
			// The ushort-to-char cast makes a character reader's resolved value print as a
			// character rather than a number.
			return $"{StringDecoder.DecodeString(312693239)}{(char)(ushort)ResolveValue()}{StringDecoder.DecodeString(312693144)}{Label}{StringDecoder.DecodeString(312692387)}";
		}

		return $"{StringDecoder.DecodeString(312693166)}{ResolveValue()}{StringDecoder.DecodeString(312693170)}{Label}{StringDecoder.DecodeString(312692387)}";
	}
}
