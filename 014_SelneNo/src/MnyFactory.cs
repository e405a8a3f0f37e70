/// <summary>
/// Supplies a new, empty DocumentNode every time a builder is requested.
/// </summary>
[Tag]
internal sealed class MnyFactory : IBuilderProvider {
    public EntityWithChildren GetBuilder() { return new DocumentNode(); }
}
