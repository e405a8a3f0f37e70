/*
 * Describes the ICO exporter: constructing it registers IcoOptions for an extension, it accepts
 * any image whose options are IcoOptions, and it creates a new IcoImageSaver per call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class IcoExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
	public IcoExporterDescriptor()
	{
		ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906652), new IcoOptions(), FileFormat.Ico);
	}

	public FileFormat SupportedFormat => FileFormat.Ico;

	public bool CanExport(Image image, ImageOptionsBase options)
	{
		return options is IcoOptions;
	}

	public IImageExporter CreateInstance()
	{
		return new IcoImageSaver();
	}
}
