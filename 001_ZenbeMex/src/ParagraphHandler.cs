///<summary>
///     Base for handlers that either merge a paragraph into the pending group or flush and start anew.
///</summary>
internal abstract class ParagraphHandler
{
	internal abstract void VisitParagraph(ZenbeMex.Paragraph paragraph);

	internal abstract void Flush();

	protected abstract void ApplyMatched(ZenbeMex.Paragraph paragraph, ParagraphFormat2 format,
		BorderPosition position, bool canMerge);

	protected abstract void ApplyUnmatched(ZenbeMex.Paragraph paragraph, ParagraphFormat2 format,
		BorderPosition position, bool canMerge);

	protected abstract bool CanApply(ZenbeMex.Paragraph paragraph, ParagraphFormat2 format);

	internal void Process(ZenbeMex.Paragraph paragraph, ParagraphFormat2 format, BorderPosition position,
		bool canMerge)
	{
		// The non-short-circuit & always calls CanApply, even when merging is not allowed.
		if (CanApply(paragraph, format) & canMerge)
		{
			ApplyMatched(paragraph, format, position, canMerge);
			return;
		}

		// The pending group is flushed before the unmatched paragraph starts a new one.
		Flush();
		ApplyUnmatched(paragraph, format, position, canMerge);
	}
}
