/*
 * Supplies a page's image as a PNG data URI and its layout info, both taken from the held
 * exporter.
 */
using System.IO;
using PngOptions = Aspose.PSD.ImageOptions.PngOptions;
using FileType = GalnoRas.Viewer.FileType;

internal sealed class PngPageRenderer3 : ImagePageTemplate
{
	private readonly ImageExporter2 exporter;

	private ImageExporter2 GetExporter()
	{
		return exporter;
	}

	protected override string GetImageSource(int pageNumber)
	{
		string result;

		using (MemoryStream memoryStream = new MemoryStream())
		{
			PngOptions pngOptions = new PngOptions();

			// The exporter writes PNG bytes into a memory buffer, which is converted to a data URI
			// before the buffer is disposed.
			GetExporter().Save(memoryStream, pngOptions);
			string text = ImageDataUris.BytesToDataUriByFileType(memoryStream.ToArray(), FileType.PNG);

			result = text;
		}

		return result;
	}

	protected override PageInfo2 GetResponsiveStyles(int pageNumber)
	{
		PageInfo2 result = GetExporter().GetPageInfo();

		return result;
	}
}
