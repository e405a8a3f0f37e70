/// <summary>
/// Matches when the resolved bncl value is at least the size's X component.
/// </summary>
internal sealed class SizeFilter : ZeroWidthFilter {
    public override bool Matches(RenderOptions4 a) {
        var w = GetResolved().bncl();
        var q = a.GetSize();
        return w >= q.GetX();
    }
}
