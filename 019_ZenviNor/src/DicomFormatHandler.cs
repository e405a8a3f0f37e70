/// <summary>
/// Registers a DICOM export option when it is built, matches export options that are DicomExport,
/// and provides a ViewportRenderer as the exporter.
/// </summary>
internal sealed class DicomFormatHandler : ICadFilterWithCriteria, IDataProvider
{
    internal DicomFormatHandler()
    {
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923693785), new DicomExport());
    }

    public ImageFormat5 GetFormat() => ImageFormat5.Dicom;

    public bool Matches(CadRasterImage2 image, ImageBase options) => options is DicomExport;

    public IExporter GetFilterResult() => new ViewportRenderer();
}
