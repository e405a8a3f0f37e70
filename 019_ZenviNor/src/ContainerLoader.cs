/*
 * Adapts an image loader factory to the stream-container loader interface, returning the factory's
 * loader or null when it declines.
 */
using ZenviNor;

internal sealed class ContainerLoader : IStreamContainerLoader
{
    private IImageLoaderFactory factory;

    public ContainerLoader(IImageLoaderFactory a)
    {
        factory = a;
    }

    public IImageLoader Load(StreamContainer a)
    {
        if (factory.TryLoad(a, out var result))
        {
            return result;
        }

        return null;
    }
}
