/*
 * Offers WMF export: any image is accepted when the options are WmfOptions, and each export gets a
 * new WmfRasterizer that receives neither the image nor the options.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

#nullable disable

internal sealed class WmfFormatProvider : IImageExporter3, ISegmentProvider
{
  private readonly FileFormat[] supportedFormats = new FileFormat[1]
  {
    FileFormat.Wmf
  };

  public FileFormat[] GetSupportedFormats()
  {
    // The same array instance is returned on every call.
    return this.supportedFormats;
  }

  public bool CanExport2(Image image, ImageOptionsBase options)
  {
    return options is WmfOptions;
  }

  public IImageExporter Export2(Image image, ImageOptionsBase options)
  {
    return new WmfRasterizer();
  }
}
