/*
 * Registers an exporter for the U3D format. It accepts any request whose options are U3dOptions
 * and returns a new U3dExporter each time, ignoring the image.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class U3dSaveHandler : IImageExporter3, ISegmentProvider
{
	private readonly FileFormat[] supportedFormats = new FileFormat[1] { FileFormat.U3D };

	public ProductEdition[] GetSegments()
	{
		// A new array is built on each call, unlike the single formats array that every caller
		// shares.
		ProductEdition[] array = new ProductEdition[2]
		{
			ProductEdition.Paper_to_CAD,
			ProductEdition.U3D_PDF3D
		};
		return array;
	}

	public FileFormat[] GetSupportedFormats()
	{
		return supportedFormats;
	}

	public bool CanExport2(Image image, ImageOptionsBase options)
	{
		return options is U3dOptions;
	}

	public IImageExporter Export2(Image image, ImageOptionsBase options)
	{
		return new U3dExporter();
	}
}
