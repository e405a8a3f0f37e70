/// <summary>
/// Chooses the host's padding handler and visibility for a paragraph based on whether its left and
/// right edges are clipped, and on every path then hands the paragraph to the host as content.
/// </summary>
internal sealed class StateHandler : EdgeTracker
{
    internal StateHandler(ISectionBounds bounds, HandlerRegistry registry)
        : base(bounds, registry)
    {
    }

    public override void Apply(Paragraph2 paragraph)
    {
        // The offsets are updated before any of the clipping tests or the offset comparison below
        // read them.
        UpdateOffsets(paragraph);
        if (Host().GetPadding() != null)
        {
            // Because && binds tighter than ||, this covers three cases: left-only clipped with
            // the image handler, right-only clipped with the shape handler, or neither clipped
            // with the footer handler. A padding that already fits keeps its handler and
            // visibility.
            if (LeftClipped() && !RightClipped() && (object)Host().GetPadding() == Context().GetImageHandler() || !LeftClipped() && RightClipped() && (object)Host().GetPadding() == Context().GetShapeHandler() || !LeftClipped() && !RightClipped() && (object)Host().GetPadding() == Context().GetFooterHandler())
            {
                Host().SetPadding(Host().GetPadding(), (IAirSink)null);
                Host().SetContent(paragraph);
                return;
            }
            // A chart padding with at least one edge unclipped moves to the footer, image or shape
            // handler to match the clipping.
            if ((object)Host().GetPadding() == Context().GetChartHandler() && (!LeftClipped() || !RightClipped()))
            {
                if (!LeftClipped() && !RightClipped())
                {
                    Host().SetPadding(Context().GetFooterHandler(), (IAirSink)null);
                }
                else
                {
                    Host().SetPadding(LeftClipped() ? Context().GetImageHandler() : Context().GetShapeHandler(), (IAirSink)null);
                }

                Host().SetContent(paragraph);
                return;
            }
        }
        // When both edges are clipped, the padding stays as it is; a right-only clip falls through
        // to the offset test below.
        if (LeftClipped())
        {
            if (!RightClipped())
            {
                Host().SetPadding(Context().GetTableHandler(), (IAirSink)null);
            }
        }
        else if (FloatComparer.IsWithin((double)LeftOffset(), (double)RightOffset(), 2.0))
        {
            // Offsets within 2.0 of each other hide the host and give it the footer handler;
            // otherwise the host is shown with the chart handler.
            Host().SetVisible(false);
            Host().SetPadding(Context().GetFooterHandler(), (IAirSink)null);
        }
        else
        {
            Host().SetVisible(true);
            Host().SetPadding(Context().GetChartHandler(), (IAirSink)null);
        }
        Host().SetContent(paragraph);
    }
}
