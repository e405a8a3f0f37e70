/*
 * Loads SAT models. CanLoad asks a new ModelLoader2 whether the stream holds a model, and Load
 * opens the stream into a SatImage. The static constructor registers an entry once, before the
 * type is first used.
 */
using ZenviNor;
using ZenviNor.FileFormats.Sat;
using ZenviNor.ImageOptions;
internal sealed class SatImageLoader : IImageLoader2
{
    static SatImageLoader()
    {
        HandlerRegistry2.RegisterEntry(21, 23, 7776335, -130);
    }
    public bool CanLoad(StreamContainer container, LoadOptions loadOptions)
    {
        ModelLoader2 loader = new ModelLoader2();
        return loader.Exists(container.Stream);
    }
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        // This registry call runs before the stream is opened. Each call creates a fresh
        // ModelLoader2, so no loader state is shared between CanLoad and Load.
        HandlerRegistry2.DisposeStream<SatImage>(container, 21);
        ModelLoader2 loader = new ModelLoader2();
        return new SatImage(loader.OpenStream(container.Stream));
    }
}
