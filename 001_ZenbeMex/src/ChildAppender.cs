/// <summary>
/// Places a paragraph into its host, but first hides the host and resets its padding from the
/// secondary provider when NeedsNewLine holds.
/// </summary>
internal sealed class ChildAppender : LinePositioner
{
	public ChildAppender(ISectionBounds bounds, LayoutMetrics6 metrics)
		: base(bounds, metrics)
	{
	}

	public override void Apply(Paragraph2 paragraph)
	{
		if (NeedsNewLine(paragraph))
		{
			GetHost().SetVisible(false);
			GetHost().SetPadding(GetMetrics().GetSecondaryProvider(), (IAirSink)null);
		}
		GetHost().SetContent(paragraph);
	}

	private bool NeedsNewLine(Paragraph2 paragraph)
	{
		float headerPosition = GetHost().GetHeader()?.avsx(false) ?? paragraph.avsx(false);
		float offset = paragraph.avtb() ? headerPosition - paragraph.avsx(false) : paragraph.avsx(false) - headerPosition;
		bool hasSplitRuns = HasSplitRuns(paragraph);
		float headerSectionPosition = GetHost().GetHeader()?.FirstSection()?.avsy(false) ?? 0f;
		float sectionPosition = paragraph.FirstSection()?.avsy(false) ?? 0f;
		// True when the paragraph does not start with a section yet fits on the line. It is also
		// true when the offset is below -1 and any further check fails: no split runs, either side
		// not starting with a section, or first-section positions differing by more than a
		// tolerance of 2. Without a header the offset is 0, so GetHeader() is dereferenced only
		// when a header exists.
		return (!paragraph.StartsWithSection() && FitsOnLine(paragraph)) || (offset < -1f && (!hasSplitRuns || !GetHost().GetHeader().StartsWithSection() || !paragraph.StartsWithSection() || !FloatComparer.ztq(headerSectionPosition, sectionPosition, 2d)));
	}
}
