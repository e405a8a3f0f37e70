internal sealed class LayoutSourceAdapter : TokenSplitter
{
	private readonly FontBase font;

	/// <summary>
	/// Splits the text while resolving every position to the same font match.
	/// </summary>
	public LayoutSourceAdapter(string d, FontBase e)
		: base(d)
	{
		font = e;
	}

	protected override FontMatch ResolveFont(int d)
	{
		return font.GetMatch();
	}
}
