/// <summary>
/// Provides the default builder.
/// </summary>
[Tag]
internal sealed class DefaultFactory : IBuilderProvider
{
    /// <summary>
    /// Creates the builder
    /// </summary>
    /// <returns></returns>
    public EntityWithChildren GetBuilder()
    {
        // Each call returns a new instance.
        return new CellStyleMapObject();
    }
}
