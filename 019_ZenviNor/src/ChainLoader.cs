/// <summary>
/// Walks a chain that starts at the item given to the constructor and advances through Clone until
/// it gets null. Each item's Save sets the loader. Success means a loader is non-null when the walk
/// ends.
/// </summary>
internal sealed class ChainLoader : IImageLoaderFactory
{
    private IStreamSerializable current;

    public ChainLoader(IStreamSerializable first)
    {
        this.current = first;
    }

    public bool TryLoad(ZenviNor.StreamContainer container, out IImageLoader loader)
    {
        loader = null;

        for (IStreamSerializable next = this.current; next != null; next = next.Clone())
        {
            next.Save(container, out loader);
        }

        return loader != null;
    }
}
