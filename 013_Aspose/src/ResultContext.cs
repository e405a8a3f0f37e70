/// <summary>
/// Groups three values: a current ArcBounds that SetCurrent can replace, plus a source LinkItem and
/// target GlyphMetrics fixed at construction. No argument is checked for null.
/// </summary>
internal sealed class ResultContext {
    private ArcBounds current;
    private readonly LinkItem source;
    private readonly GlyphMetrics target;
    public ResultContext(ArcBounds d, LinkItem v, GlyphMetrics c) {
        SetCurrent(d);
        source = v;
        target = c;
    }
    public ArcBounds GetCurrent() {
        return current;
    }
    public void SetCurrent(ArcBounds d) {
        current = d;
    }
    public LinkItem GetSource() {
        return source;
    }
    public GlyphMetrics GetTarget() {
        return target;
    }
}
