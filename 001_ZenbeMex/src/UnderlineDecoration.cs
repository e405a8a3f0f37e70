/// <summary>
/// Inline underline node that accepts no text values but takes every block offered as a child.
/// </summary>
internal sealed class UnderlineDecoration : CompositeNode4
{
	public UnderlineDecoration()
	{
	}

	internal override bool AcceptsValue(string text, int level)
	{
		return false;
	}

	internal override bool FindMatch(Block2 block)
	{
		AppendChild(block);
		return true;
	}

	internal override BlockType Underline()
	{
		return BlockType.Underline;
	}

	internal override BlockLevel Thickness()
	{
		return BlockLevel.Inline;
	}

	internal override string GetText()
	{
		// The base text is placed between two copies of the same table string using a format
		// string.
		return string.Format(StringTable2.Lookup(-2076746066), StringTable2.Lookup(-2076248429), base.GetText(), StringTable2.Lookup(-2076248429));
	}
}
