/*
 * Loads one image from the parser input when it is constructed and serves it through
 * DocumentParserBase. It reports page count and page sizes, renders page previews as PNG, JPEG or
 * BMP, and gets text and text areas through the OCR connector. A multipage image is handled page
 * by page through IMultipageImage, and any other image counts as a single page. Previews at a DPI
 * other than 72 are drawn from a freshly loaded copy, so the image this reader holds keeps its
 * native size. Text-area recognition renders each page to a 72 DPI preview and hands it to the OCR
 * connector. DisposeResources releases the held image.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ImageDocumentReader : DocumentParserBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private global::GalnoRas.Parser.Data.Size size;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private global::SelneNo.Image image;

	public ImageDocumentReader(ParserInput stream, ParserContext openOptions) : base(stream, openOptions)
	{
		// The loaded image stays in the field for the reader's lifetime and is released only in
		// DisposeResources.
		this.image = global::SelneNo.Image.Load(PassThroughStreams.ReturnStream(stream.OpenStream()));
		LazySingleton<PayloadHasher>.GetInstance().ProcessString(this.image, true, "");
	}

	/// <summary>
	/// Text and TextAreas need an OCR connector and follow its flags. TextPage is reported only for
	/// multipage images, and any unknown feature name gives false.
	/// </summary>
	public override bool SupportsFeature(string type)
	{
		switch (type)
		{
			case "PagePreview":
				return true;
			case "Ocr":
				return true;
			case "Text":
				if (this.GetOcrConnector() == null)
				{
					return false;
				}
				return this.GetOcrConnector().IsTextSupported;
			case "TextAreas":
				if (this.GetOcrConnector() == null)
				{
					return false;
				}
				return this.GetOcrConnector().IsTextAreasSupported;
			case "Barcodes":
				return true;
			case "TextPage":
				return this.image is IMultipageImage;
			case "Preview":
				return true;
		}
		return false;
	}

	public override int GetPageCount()
	{
		if (!(this.image is IMultipageImage))
		{
			return 1;
		}
		return ((IMultipageImage)this.image).PageCount;
	}

	public override Stream CreatePagePreview(int pageIndex, PagePreviewOptions options)
	{
		// Valid indexes run from 0 to GetPageCount() - 1, so a single-page image accepts only 0.
		if (pageIndex < 0 || pageIndex >= this.GetPageCount())
		{
			throw new ArgumentOutOfRangeException("pageIndex");
		}
		Stream stream = new MemoryStream();
		// An unsupported format throws here, before any page image is picked or reloaded.
		ImageOptionsBase exportOptions = ImageDocumentReader.CreateExportOptions(options);
		global::SelneNo.Image pageImage = this.image;
		if (this.image is IMultipageImage)
		{
			pageImage = ((IMultipageImage)this.image).Pages[pageIndex];
		}
		// A null options value or 72 DPI keeps the native size. Other DPI values scale from 72: at
		// 144 DPI an 800x600 page becomes 1600x1200. Resize works on a separately loaded image.
		global::SelneNo.Image loaded = null;
		if (options != null && options.Dpi != 72)
		{
			loaded = global::SelneNo.Image.Load(PassThroughStreams.ReturnStream(this.GetDocument().OpenStream()));
			LazySingleton<PayloadHasher>.GetInstance().ProcessString(loaded, true, "");
			pageImage = (loaded is IMultipageImage) ? ((IMultipageImage)loaded).Pages[pageIndex] : loaded;
			double num = (double)options.Dpi / (double)72;
			pageImage.Resize(System.Convert.ToInt32((double)pageImage.Width * num), System.Convert.ToInt32((double)pageImage.Height * num));
		}
		pageImage.Save(PassThroughStreams.ReturnStreamCopy(stream), exportOptions);
		// Only the reloaded copy is disposed here, because the field's image still belongs to the
		// reader.
		if (loaded != null)
		{
			loaded.Dispose();
		}
		// Rewound so the caller reads the encoded preview from its first byte.
		stream.Position = 0L;
		return stream;
	}

	public override IList<GalnoRas.Parser.Options.PageInfo> GetPages()
	{
		if (this.image is IMultipageImage)
		{
			IMultipageImage multipageImage = (IMultipageImage)this.image;
			List<GalnoRas.Parser.Options.PageInfo> list = new List<GalnoRas.Parser.Options.PageInfo>();
			global::SelneNo.Image[] pages = multipageImage.Pages;

			foreach (global::SelneNo.Image page in pages)
			{
				list.Add(new GalnoRas.Parser.Options.PageInfo(0, page.Width, page.Height));
			}
			return list;
		}
		return new GalnoRas.Parser.Options.PageInfo[]
		{
			new GalnoRas.Parser.Options.PageInfo(0, this.image.Width, this.image.Height)
		};
	}

	public override PagePreviewer CreatePreview(PreviewOptions options)
	{
		// The previewer gets its own newly loaded image, not the instance held in the field.
		return new ImagePageReader(options, global::SelneNo.Image.Load(PassThroughStreams.ReturnStream(this.GetDocument().OpenStream())));
	}

	public override TextReader GetText(int? pageIndex, TextOptions options)
	{
		OcrOptions ocrOptions = (options != null) ? options.OcrOptions : null;
		// A null options value gives null OCR options to TextStreamReader.
		return new TextStreamReader(this, pageIndex, ocrOptions);
	}

	public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, PageTextAreaOptions options)
	{
		if (this.GetOcrConnector() == null || !this.GetOcrConnector().IsTextAreasSupported)
		{
			// Returns null, not an empty list, when no connector exists or the connector lacks
			// text-area support.
			return null;
		}
		OcrOptions ocrOptions = (options != null) ? options.OcrOptions : null;
		IDocumentInfo debug = this.GetDocumentInfo();
		List<PageTextArea> list = new List<PageTextArea>();
		// A null pageIndex walks every page from 0 onward, and a given index runs the loop body
		// once. For a 3-page image, null visits pages 0, 1 and 2, while pageIndex 1 visits only
		// page 1.
		int num = (!pageIndex.HasValue) ? 0 : pageIndex.Value;
		do
		{
			// At 72 DPI the preview keeps its native size, so it matches the page width and height
			// passed with it.
			Stream pageStream = this.CreatePagePreview(num, new PagePreviewOptions(72));
			GalnoRas.Parser.Options.PageInfo pageInfo = debug.Pages[num];
			IEnumerable<PageTextArea> enumerable = this.GetOcrConnector().RecognizeTextAreas(PassThroughStreams.ReturnStream(pageStream), new GalnoRas.Parser.Data.Size(pageInfo.Width, pageInfo.Height), ocrOptions);
			if (enumerable != null)
			{
				foreach (PageTextArea current in enumerable)
				{
					list.Add(current);
				}
			}
			num++;
		}
		while (!pageIndex.HasValue && num < this.GetPageCount());
		return list;
	}

	protected override void DisposeResources(bool disposing)
	{
		// Clearing the field makes a second dispose call skip this step.
		if (this.image != null)
		{
			this.image.Dispose();
			this.image = null;
		}
		base.DisposeResources(disposing);
	}

	private static ImageOptionsBase CreateExportOptions(PagePreviewOptions options)
	{
		// A null options value gives PNG, and a format not listed below throws
		// NotSupportedException.
		if (options == null)
		{
			return new global::SelneNo.ImageOptions.PngOptions();
		}
		ImageOptionsBase result = null;
		PagePreviewFormat format = options.Format;
		switch (format)
		{
			case PagePreviewFormat.Png:
				result = new global::SelneNo.ImageOptions.PngOptions();
				break;
			case PagePreviewFormat.Jpeg:
				result = new global::SelneNo.ImageOptions.JpegOptions();
				break;
			case PagePreviewFormat.Bmp:
				result = new global::SelneNo.ImageOptions.BmpOptions();
				break;
			default:
				throw new System.NotSupportedException("Export format isn't supported: " + options.Format.ToString());
		}
		return result;
	}

	private GalnoRas.Parser.Data.Size GetImageSize()
	{
		double width = (double)this.image.Width;
		return new GalnoRas.Parser.Data.Size(width, (double)this.image.Height);
	}
}
