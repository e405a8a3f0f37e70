/// <summary>
/// Token of kind 3 carrying text and a selected flag fixed at construction.
/// </summary>
internal sealed class FlaggedTextElement : NamedWrapper
{
	internal FlaggedTextElement(string text, bool selected) : base((TokenKind)3, text)
	{
		this.selected = selected;
	}

	internal bool IsSelected()
	{
		return this.selected;
	}

	private readonly bool selected;
}
