/// <summary>
/// Supplies a new BlockPointParameterList as the builder on each call.
/// </summary>
[Tag]
internal sealed class LoaderFactory : IBuilderProvider {
    public EntityWithChildren GetBuilder() {
        return new BlockPointParameterList();
    }
}
