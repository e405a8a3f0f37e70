/// <summary>
/// Applies a paragraph style by refreshing offsets, then choosing padding from the context by
/// clipping: both edges use the header and chart handlers, left alone the image handler, right
/// alone the shape handler, neither the footer handler; the style then becomes the host's content.
/// </summary>
internal sealed class ElementWriter : EdgeTracker
{
	internal ElementWriter(ISectionBounds inlineFont, HandlerRegistry fontProvider) : base(inlineFont, fontProvider)
	{
	}

	public override void Apply(Paragraph2 style)
	{
		UpdateOffsets(style);
		if (LeftClipped())
		{
			if (RightClipped())
			{
				Host().SetPadding(Context().GetHeaderHandler(), Context().GetChartHandler());
			}
			else
			{
				Host().SetPadding(Context().GetImageHandler(), null);
			}
		}
		else
		{
			IAirSink p = (RightClipped()) ? Context().GetShapeHandler() : Context().GetFooterHandler();
			Host().SetPadding(p, null);
		}

		Host().SetContent(style);
	}
}
