/// <summary>
/// An at-keyword CSS token whose text is "@" followed by its label.
/// </summary>
internal sealed class VerbatimIdentifierToken : NamedItem4
{
	public override CssTokenKind ValueKind
	{
		get
		{
			return CssTokenKind.AtKeywordToken;
		}
	}

	public override string ToString()
	{
		return "@" + this.GetLabel();
	}
}
