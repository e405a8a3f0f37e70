/// <summary>
/// Matches the glyph at the current run position only when the container's coverage includes that
/// glyph's id and the container has at least one adjustment. In that case it applies the adjustment
/// to the glyph's position and advances the position by one. Otherwise it returns false and leaves
/// the position unchanged.
/// </summary>
internal sealed class PatternMatcher : IMatcher
{
    private Container2 container;
    private ElementBase element;
    internal PatternMatcher(Container2 container, ElementBase element)
    {
        this.container = container;
        this.element = element;
    }
    public bool TryMatch(GlyphRun run, ref int position)
    {
        if (!container.GetCoverage().ContainsGlyph(run.GetRun(position).GetGlyphId()))
            return false;
        if (container.GetAdjustmentCount() == 0)
            return false;
        MathHelpers.ApplyAdjustments(container.GetAdjustment(), run.GetRun(position).GetPosition(), run);
        position = position + 1;
        return true;
    }
}
