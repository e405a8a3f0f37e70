/*
 * Builds fresh view-option objects bound to new stream factories by copying settings from existing
 * options, with one method per output format. Each method sets its format's own fields first and
 * finishes with CopyBaseViewOptions, which carries over the view flags and the shared rendering
 * and per-document-type settings. Watermarks, nested option objects and font lists are assigned,
 * not rebuilt, so source and copy refer to the same objects when those are reference types. Page
 * rotations are copied entry by entry, except in the per-page variants.
 */
using System.Collections.Generic;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Options;

internal static class ViewOptionsCopier
{
	public static PdfViewOptions CreatePdfViewOptions(ViewOptions source, IFileStreamFactory fileStreamFactory)
	{
		PdfViewOptions pdfViewOptions = new PdfViewOptions(fileStreamFactory);
		pdfViewOptions.Watermark = source.Watermark;
		// Every page's rotation is added under its own page number.
		foreach (KeyValuePair<int, Rotation> pageRotation in source.PageRotations)
		{
			pdfViewOptions.PageRotations.Add(pageRotation.Key, pageRotation.Value);
		}
		CopyBaseViewOptions(pdfViewOptions, source);
		return pdfViewOptions;
	}

	public static void CopyBaseViewOptions(BaseViewOptions target, BaseViewOptions source)
	{
		// The four view-type flags use paired getter and setter methods rather than properties;
		// all other base settings are plain assignments.
		target.IsPdfView(source.IsPdfView());
		target.IsHtmlView(source.IsHtmlView());
		target.IsJpgView(source.IsJpgView());
		target.IsPngView(source.IsPngView());
		target.RemoveComments = source.RemoveComments;
		target.RenderNotes = source.RenderNotes;
		target.RenderHiddenPages = source.RenderHiddenPages;
		target.DefaultFontName = source.DefaultFontName;
		target.ArchiveOptions = source.ArchiveOptions;
		target.CadOptions = source.CadOptions;
		target.EmailOptions = source.EmailOptions;
		target.OutlookOptions = source.OutlookOptions;
		target.PdfOptions = source.PdfOptions;
		target.PresentationOptions = source.PresentationOptions;
		target.ProjectManagementOptions = source.ProjectManagementOptions;
		target.SpreadsheetOptions = source.SpreadsheetOptions;
		target.WordProcessingOptions = source.WordProcessingOptions;
		target.WebDocumentOptions = source.WebDocumentOptions;
	}

	public static PngViewOptions CreatePngViewOptions(PngViewOptions source, IPageStreamFactory pageStreamFactory)
	{
		PngViewOptions pngViewOptions = new PngViewOptions(pageStreamFactory);
		pngViewOptions.ExtractText = source.ExtractText;
		pngViewOptions.Width = source.Width;
		pngViewOptions.Height = source.Height;
		pngViewOptions.Watermark = source.Watermark;
		foreach (KeyValuePair<int, Rotation> pageRotation in source.PageRotations)
		{
			pngViewOptions.PageRotations.Add(pageRotation.Key, pageRotation.Value);
		}
		CopyBaseViewOptions(pngViewOptions, source);
		return pngViewOptions;
	}

	/// <summary>
	/// For a single page, only that page's rotation is kept, re-keyed to page 1. If pageNumber 3 is
	/// rotated in the source, the copy holds {1: that rotation}; if page 3 has no entry, the copy
	/// has no rotations.
	/// </summary>
	public static PngViewOptions CreatePngViewOptionsForPage(PngViewOptions source, IPageStreamFactory pageStreamFactory, int pageNumber)
	{
		PngViewOptions pngViewOptions = new PngViewOptions(pageStreamFactory);
		pngViewOptions.ExtractText = source.ExtractText;
		pngViewOptions.Width = source.Width;
		pngViewOptions.Height = source.Height;
		pngViewOptions.Watermark = source.Watermark;
		if (source.PageRotations.ContainsKey(pageNumber))
		{
			pngViewOptions.PageRotations.Add(1, source.PageRotations[pageNumber]);
		}
		CopyBaseViewOptions(pngViewOptions, source);
		return pngViewOptions;
	}

	public static JpgViewOptions CreateJpgViewOptions(JpgViewOptions source, IPageStreamFactory pageStreamFactory)
	{
		JpgViewOptions jpgViewOptions = new JpgViewOptions(pageStreamFactory);
		jpgViewOptions.ExtractText = source.ExtractText;
		jpgViewOptions.Width = source.Width;
		jpgViewOptions.Height = source.Height;
		// Quality is the one JPEG setting copied beyond what the PNG methods copy.
		jpgViewOptions.Quality = source.Quality;
		jpgViewOptions.Watermark = source.Watermark;
		foreach (KeyValuePair<int, Rotation> pageRotation in source.PageRotations)
		{
			jpgViewOptions.PageRotations.Add(pageRotation.Key, pageRotation.Value);
		}
		CopyBaseViewOptions(jpgViewOptions, source);
		return jpgViewOptions;
	}

	/// <summary>
	/// Same per-page rule as the PNG variant: the requested page's rotation, if any, moves to key
	/// 1.
	/// </summary>
	public static JpgViewOptions CreateJpgViewOptionsForPage(JpgViewOptions source, IPageStreamFactory pageStreamFactory, int pageNumber)
	{
		JpgViewOptions jpgViewOptions = new JpgViewOptions(pageStreamFactory);
		jpgViewOptions.ExtractText = source.ExtractText;
		jpgViewOptions.Width = source.Width;
		jpgViewOptions.Height = source.Height;
		jpgViewOptions.Quality = source.Quality;
		jpgViewOptions.Watermark = source.Watermark;
		if (source.PageRotations.ContainsKey(pageNumber))
		{
			jpgViewOptions.PageRotations.Add(1, source.PageRotations[pageNumber]);
		}
		CopyBaseViewOptions(jpgViewOptions, source);
		return jpgViewOptions;
	}

	public static HtmlViewOptions CreateHtmlViewOptions(HtmlViewOptions source, IPageStreamFactory pageStreamFactory)
	{
		// Embedded-resource HTML output needs only the page stream factory.
		HtmlViewOptions htmlViewOptions = HtmlViewOptions.ForEmbeddedResources(pageStreamFactory);
		htmlViewOptions.RenderResponsive = source.RenderResponsive;
		htmlViewOptions.Minify = source.Minify;
		htmlViewOptions.ExcludeFonts = source.ExcludeFonts;
		htmlViewOptions.FontsToExclude = source.FontsToExclude;
		htmlViewOptions.ForPrinting = source.ForPrinting;
		htmlViewOptions.Watermark = source.Watermark;
		foreach (KeyValuePair<int, Rotation> pageRotation in source.PageRotations)
		{
			htmlViewOptions.PageRotations.Add(pageRotation.Key, pageRotation.Value);
		}
		CopyBaseViewOptions(htmlViewOptions, source);
		return htmlViewOptions;
	}

	public static HtmlViewOptions CreateHtmlViewOptionsWithResources(HtmlViewOptions source, IPageStreamFactory pageStreamFactory, IResourceStreamFactory resourceStreamFactory)
	{
		// External-resource HTML output also takes a factory for the resource streams; the copied
		// fields match the embedded variant.
		HtmlViewOptions htmlViewOptions = HtmlViewOptions.ForExternalResources(pageStreamFactory, resourceStreamFactory);
		htmlViewOptions.RenderResponsive = source.RenderResponsive;
		htmlViewOptions.Minify = source.Minify;
		htmlViewOptions.ExcludeFonts = source.ExcludeFonts;
		htmlViewOptions.FontsToExclude = source.FontsToExclude;
		htmlViewOptions.ForPrinting = source.ForPrinting;
		htmlViewOptions.Watermark = source.Watermark;
		foreach (KeyValuePair<int, Rotation> pageRotation in source.PageRotations)
		{
			htmlViewOptions.PageRotations.Add(pageRotation.Key, pageRotation.Value);
		}
		CopyBaseViewOptions(htmlViewOptions, source);
		return htmlViewOptions;
	}

	/// <summary>
	/// Produces options bound to NullPageStreamFactory.Instance with only base settings: HTML with
	/// embedded resources when the source is an HTML view, and PNG in every other case. No
	/// watermark, size or rotations are copied.
	/// </summary>
	public static ViewOptions CreateViewOptions(ViewInfoOptions source)
	{
		if (source.IsHtmlView())
		{
			HtmlViewOptions htmlViewOptions = HtmlViewOptions.ForEmbeddedResources(NullPageStreamFactory.Instance);
			CopyBaseViewOptions(htmlViewOptions, source);
			return htmlViewOptions;
		}
		PngViewOptions pngViewOptions = new PngViewOptions(NullPageStreamFactory.Instance);
		CopyBaseViewOptions(pngViewOptions, source);
		return pngViewOptions;
	}
}
