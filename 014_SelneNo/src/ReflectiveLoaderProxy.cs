/*
 * Implements the partial ARGB32 pixel loader callback by packing the proxy itself, the rectangle,
 * the pixel array and the start and end points into a five-element argument array. It passes this
 * array, together with a resource stream and an empty string, to the shared engine's Invoke.
 */
using SelneNo;

/// <summary>
/// Forwards partial pixel loading to the shared script engine.
/// </summary>
internal sealed class ReflectiveLoaderProxy : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader loader;

    public ReflectiveLoaderProxy(IPartialArgb32PixelLoader loader)
    {
        this.loader = loader;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        object[] arguments = new object[5];
        arguments[0] = this;
        arguments[1] = pixelsRectangle;
        arguments[2] = pixels;
        arguments[3] = start;
        arguments[4] = end;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }
}
