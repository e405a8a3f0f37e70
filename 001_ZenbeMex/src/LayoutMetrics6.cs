/// <summary>
/// Builds a ChildAppender and a FlagAwareWriter once, each from the same bounds plus a reference
/// back to this instance, and the getters always return those same two objects.
/// </summary>
internal sealed class LayoutMetrics6 {
    private readonly IAirSink primaryProvider;
    private readonly IAirSink secondaryProvider;
    internal LayoutMetrics6(ISectionBounds bounds) {
        primaryProvider = new ChildAppender(bounds, this);
        secondaryProvider = new FlagAwareWriter(bounds, this);
    }
    internal IAirSink GetPrimaryProvider() {
        return primaryProvider;
    }
    internal IAirSink GetSecondaryProvider() {
        return secondaryProvider;
    }
}
