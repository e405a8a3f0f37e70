/// <summary>
/// Looks up color maps by name. It returns one lazily created DefaultColorMap(8), shared per
/// resolver, when the name is unknown or the base lookup yields null.
/// </summary>
internal sealed class ColorMapResolver : ResolverBase<ColorMapBase> {
    private ColorMapBase fallback;
    public ColorMapResolver(NamedItemCollection items, DocumentLoader loader) : base(items, loader) {
    }
    private ColorMapBase GetFallback() {
        return fallback ?? (fallback = new DefaultColorMap(8));
    }
    public override ColorMapBase GetItem(string name) {
        if (!GetContext().Items().ContainsKey(name)) {
            return GetFallback();
        }
        return base.GetItem(name) ?? GetFallback();
    }
}
