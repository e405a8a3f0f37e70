/*
 * Loads an SVG image. It reads the root element from the stream, builds an SvgImageLoader from it
 * and the options, and creates the SvgImage at the loader's width and height. A license from the
 * options is copied onto the image when present, and trace messages bracket the load.
 */
#nullable disable
using SelneNo;
using SelneNo.FileFormats.Svg;

internal sealed class SvgLoader : IImageLoader
{
  private SvgElement3 svgElement;

  public SelneNo.Image Load(StreamContainer stream, LoadOptions options)
  {
    TraceHub.TraceInfo(StringDecoder.DecodeString(312908730), LogLevel.Info);
    this.svgElement = SvgImage.ReadSvgElement(stream);
    SvgImageLoader loader = new SvgImageLoader(this.svgElement, options, (SvgImage) null);
    SvgImage svg = SvgImage.CreateFromLoader(loader.Width, loader.Height, loader);
    if (options != null && options.VentureLicense != null)
      svg.SetVentureLicense(options.VentureLicense);
    TraceHub.TraceInfo(StringDecoder.DecodeString(312908616), LogLevel.Info);
    return svg;
  }
}
