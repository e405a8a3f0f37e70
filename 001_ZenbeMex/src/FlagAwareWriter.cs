/// <summary>
/// LinePositioner that hides its host when HasSplitRuns or FitsOnLine is true, pads the host from
/// the metrics only for split runs, then always sets the paragraph as host content.
/// </summary>
internal sealed class FlagAwareWriter : LinePositioner
{
    public FlagAwareWriter(ISectionBounds bounds, LayoutMetrics6 metrics) : base(bounds, metrics)
    {
    }

    public override void Apply(Paragraph2 paragraph)
    {
        bool hasSplitRuns = HasSplitRuns(paragraph);
        if (hasSplitRuns || FitsOnLine(paragraph))
            GetHost().SetVisible(false);

        if (hasSplitRuns)
            GetHost().SetPadding(GetMetrics().epnq(), null);

        GetHost().SetContent(paragraph);
    }
}
