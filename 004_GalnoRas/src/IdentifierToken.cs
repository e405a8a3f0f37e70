/// <summary>
/// Identifier token that reports kind IdentToken and prints as its label.
/// </summary>
internal sealed class IdentifierToken : NamedItem4
{
	public override CssTokenKind ValueKind()
	{
		return CssTokenKind.IdentToken;
	}

	public override string ToString()
	{
		return GetLabel();
	}
}
