/// <summary>
/// Classifies a value against the span from Start to Start + Length inclusive, returning -1 below
/// the span, 0 inside it and 1 above it.
/// </summary>
internal sealed class SpanClassifier
{
	internal int Start;

	internal int Length;

	internal bool IsActive;

	public SpanClassifier()
	{
		this.Start = 0;
		this.Length = 0;
		this.IsActive = false;
	}

	public int Classify(int value)
	{
		if (value < this.Start)
		{
			return -1;
		}
		if (value <= this.Start + this.Length)
		{
			return 0;
		}
		return 1;
	}
}
