/// <summary>
/// Selects the JPEG path: construction registers a JpegSettings instance under a resource key,
/// Matches accepts only non-null images with JpegSettings options, and each GetFilterResult call
/// returns a new exporter.
/// </summary>
internal sealed class JpegSaveHandler : ICadFilterWithCriteria, IDataProvider
{
  internal JpegSaveHandler()
  {
    HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923696979), new JpegSettings());
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public ImageFormat5 __ncde017aced82d2518ce1bf7a()
  {
    return ImageFormat5.Jpeg;
  }

  public bool Matches(CadRasterImage2 image, ImageBase options)
  {
    return options is JpegSettings && image != null;
  }

  public IExporter GetFilterResult()
  {
    return new EldeTixExporter();
  }
}
