/*
 * Removes the ClearedKey entry from the paragraph and run attributes of the conditional style
 * found for the options. Nothing happens when no style is found or a format is absent.
 */
using ZenbeMex;

internal sealed class ConditionalStyleUpdater2 : ConditionalStyleUpdaterBase
{
	public ConditionalStyleUpdater2()
	{
	}

	protected override void ClearStyleRefs(TableStyleOptions2 options)
	{
		ConditionalStyle style = ConditionalStyleLookup.Find(options);
		if (style == null)
			return;

		if (style.HasParagraphFormat())
			style.GetParagraphAttributes().Remove(ClearedKey);
		if (style.HasRunFormat())
			style.GetRunAttributes().Remove(ClearedKey);
	}
}
