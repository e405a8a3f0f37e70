/// <summary>
/// A CSS whitespace token over a slice of source text whose width and printed form depend only on
/// the slice length: ToString gives that many spaces, so a tab in the slice prints as one space.
/// </summary>
internal sealed class IndentationToken : IStyleToken, IHasTarget
{
	public IndentationToken(StringSlice target)
	{
		this.target = target;
	}

	public StringSlice GetTarget()
	{
		return this.target;
	}

	public CssTokenType GetTokenType()
	{
		return CssTokenType.WhitespaceToken;
	}

	public int GetWidth()
	{
		return this.target.GetLength();
	}

	public override string ToString()
	{
		return new string(' ', this.target.GetLength());
	}

	private readonly StringSlice target;
}
