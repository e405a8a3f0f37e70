internal sealed partial class ProjectionList : LayoutBase
{
    public ProjectionList()
    {
    }

    protected override global::System.Collections.Generic.IReadOnlyCollection<Paragraph4> BuildItems()
    {
        // Each frame from GetFrames is mapped through the shared selector and copied into an
        // array, so the returned collection is fixed.
        return global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(GetFrames(), SelectorCache.CachedSelector ?? (SelectorCache.CachedSelector = SelectorCache.Instance.ToParagraph)));
    }
}
