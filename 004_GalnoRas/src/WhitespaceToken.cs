/// <summary>
/// Wraps a CSS whitespace token's source range. ToString renders as many plain spaces as the range
/// is long, not the original whitespace characters.
/// </summary>
internal sealed class WhitespaceToken : IShapeProvider, ComponentValueBase
{
	private readonly SubstringView token;

	public WhitespaceToken(SubstringView token)
	{
		this.token = token;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SubstringView Range()
	{
		return token;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CssTokenType Shape()
	{
		return CssTokenType.WhitespaceToken;
	}

	public int GetLength()
	{
		return token.GetLength();
	}

	public override string ToString()
	{
		return new string(' ', token.GetLength());
	}
}
