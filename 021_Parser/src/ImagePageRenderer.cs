/*
 * Renders PDF pages as images through one device chosen in the constructor from the preview
 * settings. GetPageCount and WritePage then serve the PageRenderer base by counting the document's
 * pages and writing a page by index into a caller's stream.
 */
using DraneZo;
using DraneZo.Devices;
using GalnoRas.Parser.Options;
using System.IO;

/// <summary>
/// Renders PDF pages through an DraneZo image device chosen from the preview format; any format
/// other than PNG or BMP gives JPEG.
/// </summary>
internal sealed class ImagePageRenderer : PageRenderer
{
	private readonly Document _document;

	private readonly ImageDevice _device;

	public ImagePageRenderer(PreviewSettings options, Document pdf) : base(options)
	{
		Resolution resolution = new Resolution(options.GetResolution());
		this._document = pdf;
		PreviewOptions.PreviewFormats previewFormat = options.GetFormats();
		if (previewFormat == PreviewOptions.PreviewFormats.PNG)
		{
			// When pages to render are set, the device is built from the first and last page
			// values, and the resolution is not passed; otherwise it is built from the resolution
			// alone.
			this._device = ((options.HasPagesToRender()) ? new PngDevice(options.GetFirstPage(), options.GetLastPage()) : new PngDevice(resolution));
		}
		else if (previewFormat == PreviewOptions.PreviewFormats.BMP)
		{
			this._device = ((options.HasPagesToRender()) ? new BmpDevice(options.GetFirstPage(), options.GetLastPage()) : new BmpDevice(resolution));
		}
		else
		{
			this._device = ((options.HasPagesToRender()) ? new JpegDevice(options.GetFirstPage(), options.GetLastPage()) : new JpegDevice(resolution));
		}
	}

	protected override int GetPageCount()
	{
		return this._document.Pages.Count;
	}

	protected override void WritePage(int index, Stream stream)
	{
		// The index goes to Pages unchanged, so it must follow that collection's own numbering.
		this._device.Process(this._document.Pages[index], stream);
	}
}
