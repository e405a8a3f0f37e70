/*
 * CanLoad tests the stream with an ImageLoader2, using a context built from the load options. Load
 * calls HandlerRegistry2.DisposeStream, then wraps the result of CadRasterImage2.Load on the same
 * kind of context in an SvgImage.
 */
using ZenviNor;
using ZenviNor.FileFormats.Svg;

internal sealed class SvgImageLoader : IImageLoader2
{
  static SvgImageLoader() => HandlerRegistry2.RegisterEntry(0, 33, 3, 358071678);

  public ZenviNor.Image Load(
    StreamContainer stream,
    LoadOptions options)
  {
    HandlerRegistry2.DisposeStream<SvgImage>(stream, 0);
    return new SvgImage((CachedImage) (object) CadRasterImage2.Load(stream.Stream, (EntityAppearance) LoadOptionsFactory.CreateContext(options)));
  }

  public bool CanLoad(StreamContainer stream, LoadOptions options)
  {
    ImageLoader2 loader = new ImageLoader2();
    return loader.TryLoad(stream, LoadOptionsFactory.CreateContext(options));
  }
}
