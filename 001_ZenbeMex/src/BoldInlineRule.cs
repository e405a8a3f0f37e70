/*
 * An inline bold node that takes no text itself, adopts every block passed to FindMatch as a
 * child, and renders its children's text between two copies of one marker.
 */
using System.Runtime.CompilerServices;

internal sealed class BoldInlineRule : CompositeNode4
{
	public BoldInlineRule()
	{
	}

	internal override bool TryAcceptText(string text, int position)
	{
		return false;
	}

	internal override bool FindMatch(Block2 block)
	{
		this.AppendChild(block);
		return true;
	}

	[SpecialName]
	internal override string GetText()
	{
		return string.Format(StringTable2.Lookup(-2076746066), StringTable2.Lookup(-2076249392), base.GetText(), StringTable2.Lookup(-2076249392));
	}

	[SpecialName]
	internal override BlockLevel Kind()
	{
		return BlockLevel.Inline;
	}

	[SpecialName]
	internal override BlockType InlineStyle()
	{
		return BlockType.BoldInline;
	}
}
