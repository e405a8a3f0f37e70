/// <summary>
/// Pairs an anchor paragraph with CellBorders3 options; both are fixed at construction.
/// </summary>
internal sealed class ParagraphEntry
{
	internal readonly ZenbeMex.Paragraph Anchor;
	internal readonly CellBorders3 Options;

	internal ParagraphEntry(ZenbeMex.Paragraph headParagraph, CellBorders3 options)
	{
		Anchor = headParagraph;
		Options = options;
	}
}
