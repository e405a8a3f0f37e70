/*
 * Loads COLLADA scenes as images. CanLoad reports whether a fresh parser accepts the stream, and
 * Load parses the stream again and wraps the result in a ColladaImage.
 */
using ZenviNor;

internal sealed class ColladaLoader : IImageLoader2
{
    public Image Load(StreamContainer stream, LoadOptions options)
    {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.Svg.SvgImage>(stream, 11);
        var loader = new ColladaLoader3();
        ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada = null;
        // A failed parse is not treated as an error here: the image is built around a null
        // document.
        if (loader.TryLoad(stream.Stream))
        {
            collada = loader.GetCollada();
        }

        return new ZenviNor.FileFormats.Collada.ColladaImage(collada);
    }
    public bool CanLoad(StreamContainer stream, LoadOptions options)
    {
        var loader = new ColladaLoader3();
        return loader.TryLoad(stream.Stream);
    }

    static ColladaLoader() => HandlerRegistry2.RegisterEntry(11, 33, 3, 358071678);
}
