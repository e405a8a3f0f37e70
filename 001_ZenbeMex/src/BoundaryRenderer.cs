/// <summary>
/// Hides the host, puts the given paragraph in it as content, then sets the host's padding from the
/// context's chart handler, with null as the second argument.
/// </summary>
internal sealed class BoundaryRenderer : EdgeTracker
{
    public BoundaryRenderer(ISectionBounds bounds, HandlerRegistry registry) : base(bounds, registry)
    {
    }

    public override void Apply(Paragraph2 paragraph)
    {
        Host().SetVisible(false);
        Host().SetContent(paragraph);
        Host().SetPadding(Context().GetChartHandler(), null);
    }
}
