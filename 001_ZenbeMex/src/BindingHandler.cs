/// <summary>
/// Applies a paragraph to its host after updating offsets. Clipping on both edges gives header
/// padding, an unclipped left edge hides the host and uses chart padding, and content is always
/// set.
/// </summary>
internal sealed class BindingHandler : EdgeTracker
{
	internal BindingHandler(ISectionBounds bounds, HandlerRegistry registry)
		: base(bounds, registry)
	{
	}

	public override void Apply(Paragraph2 paragraph)
	{
		UpdateOffsets(paragraph);
		if (LeftClipped() && RightClipped())
		{
			Host().SetPadding(Context().GetHeaderHandler(), this);
		}
		if (!LeftClipped())
		{
			Host().SetVisible(false);
			Host().SetPadding(Context().GetChartHandler(), null);
		}
		Host().SetContent(paragraph);
	}
}
