/*
 * A named slice of source text that reports the ident token type and prints as its name.
 */
using System.Runtime.CompilerServices;

internal sealed class IdentifierNode : NamedRangeBase
{
	public IdentifierNode(StringSlice source, string name)
		: base(source, name)
	{
	}

	[SpecialName]
	public override CssTokenType GetTokenType()
	{
		return CssTokenType.IdentToken;
	}

	public override string ToString()
	{
		return GetName();
	}
}
