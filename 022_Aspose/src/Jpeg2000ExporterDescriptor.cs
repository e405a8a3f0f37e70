/*
 * Descriptor announcing JPEG 2000 export that hands out a new Jpeg2000ImageExporter on each
 * CreateInstance call.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
internal sealed class Jpeg2000ExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.Jpeg2000;
		}
	}

	public bool CanExport(Image image, ImageOptionsBase imageOptions)
	{
		// Accepts raster images, or SVG and AI images, but only with Jpeg2000Options. A null image
		// fails.
		return (image is RasterImage || (image != null && (image.FileFormat == FileFormat.Svg || image.FileFormat == FileFormat.Ai))) && imageOptions is Jpeg2000Options;
	}

	public IImageExporter CreateInstance()
	{
		return new Jpeg2000ImageExporter();
	}
}
