/*
 * Describes the DICOM exporter: constructing it registers the dcm extension with a DicomOptions
 * instance, CanExport accepts only DicomOptions whatever the image, and CreateInstance builds a
 * new DicomExporter on every call.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents Dicom image exporter.
/// </summary>
internal sealed class DicomExporterDescriptor : IImageExporterDescriptor
{
    internal DicomExporterDescriptor() => ImageOptionsRegistry.RegisterExtensionOptions(@"dcm", new DicomOptions(), FileFormat.Dicom);

    public FileFormat SupportedFormat => FileFormat.Dicom;

    public bool CanExport(Image image, ImageOptionsBase imageOptions) => imageOptions is DicomOptions;

    public IImageExporter CreateInstance() => new DicomExporter();
}
