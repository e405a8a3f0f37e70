[TagAttribute]
internal sealed class NodeFactory : IBuilderProvider
{
    /// <summary>
    /// Create appropriate container
    /// </summary>
    /// <returns>The created container.</returns>
    public EntityWithChildren GetBuilder()
    {
        return new ConfigurationSet();
    }
}
