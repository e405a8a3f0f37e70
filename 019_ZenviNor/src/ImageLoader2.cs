/*
 * Reports the SVG format and loads a document from a stream container into cached state.
 * GetLoadResult then hands that state over once, inside a TextLayoutFactory.
 */
using ZenviNor;
using System.IO;

internal sealed class ImageLoader2 : IStreamLoader2, IDataProvider
{
    private Stream stream;

    private DrawingState7 state;

    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Svg;
    }

    /// <summary>
    /// Publishes a warning on every call. A load counts as successful only when the loaded state's
    /// layer value is above zero.
    /// </summary>
    public bool TryLoad(StreamContainer container, EntityAppearance appearance)
    {
        MessageBus.Publish(ResourceStrings2.GetString(-923749150), LogLevel.Warning);
        if (stream == null || state == null || (object)stream != container.Stream)
        {
            state = CachedImage.LoadDocument(container);
        }
        if (state != null)
        {
            return state.GetLayer() > 0;
        }
        return false;
    }

    /// <summary>
    /// Clears the cached state, so a second call without a new TryLoad yields a factory built
    /// without state.
    /// </summary>
    public IShapeReader GetLoadResult()
    {
        DrawingState7 val = state;
        state = null;
        stream = null;
        if (val == null)
        {
            return new TextLayoutFactory();
        }
        return new TextLayoutFactory(val);
    }
}
