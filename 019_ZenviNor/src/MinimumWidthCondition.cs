/// <summary>
/// Matches when the resolved shape's width is at most the X size of the render options.
/// </summary>
internal sealed class MinimumWidthCondition : ZeroWidthShape {
    public override bool Matches(RenderOptions4 options) {
        float threshold = GetResolved().GetWidth();
        PixelPoint size = options.GetSize();
        return threshold <= size.GetX();
    }
}
