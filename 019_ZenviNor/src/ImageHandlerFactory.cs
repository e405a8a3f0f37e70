/// <summary>
/// Returns a DisposableGroup when the node has items, and a NullOwner otherwise.
/// </summary>
internal static class ImageHandlerFactory
{
    public static IScopeProvider Create(CacheNode node)
    {
        if (node.HasItems())
        {
            return new DisposableGroup();
        }
        return new NullOwner();
    }
}
