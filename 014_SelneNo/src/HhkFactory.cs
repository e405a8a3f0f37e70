[Tag]
internal sealed class HhkFactory : IBuilderProvider
{
    /// <summary>
    /// Creates the builder.
    /// </summary>
    /// <returns></returns>
    public EntityWithChildren GetBuilder()
    {
        // Returns a new instance on every call, so no instance is shared.
        return new BlockAlignmentObject();
    }
}
