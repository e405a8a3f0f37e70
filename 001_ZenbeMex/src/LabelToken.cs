/// <summary>
/// A comparison value that holds only display text. It matches no other value under any comparison
/// kind, and ToString returns the text.
/// </summary>
internal sealed class LabelToken : ComparisonValue
{
	private readonly string text;

	internal LabelToken(string text)
	{
		this.text = text;
	}

	internal override bool Matches(ComparisonValue other, ComparisonKind kind)
	{
		return false;
	}

	public override string ToString()
	{
		return text;
	}
}
