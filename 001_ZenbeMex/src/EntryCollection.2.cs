/// <summary>
/// Passes the cache and loader to its resolver base and keeps the given image fill builder for its
/// own use.
/// </summary>
internal sealed class EntryCollection : ResolverBase<StyleOverride> {
    private readonly ImageFillBuilder mPrototype;

    public EntryCollection(NamedItemCollection cache, DocumentLoader parent, ImageFillBuilder proto) : base(cache, parent) {
        mPrototype = proto;
    }
}
