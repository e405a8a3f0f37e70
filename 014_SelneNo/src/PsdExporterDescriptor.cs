/*
 * Describes the PSD exporter. Constructing it registers PsdOptions for FileFormat.Psd. It accepts
 * any non-null image paired with PsdOptions and creates a new PsdExporter on each call.
 */
#nullable disable
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PsdExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
  internal PsdExporterDescriptor() => ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312536203), (ImageOptionsBase) new PsdOptions(), FileFormat.Psd);

  public FileFormat SupportedFormat => FileFormat.Psd;

  public bool CanExport(Image image, ImageOptionsBase options)
  {
    return options is PsdOptions && image != null;
  }

  public IImageExporter CreateInstance() => (IImageExporter) new PsdExporter();
}
