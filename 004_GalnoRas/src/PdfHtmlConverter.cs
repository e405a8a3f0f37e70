/*
 * Renders pages of a PDF as HTML through the DraneZo save API and routes the CSS, images and fonts
 * it emits into resources kept by the renderer. WritePage stores the page number and creates a
 * fresh occurrence counter and resource holder in fields. It then saves with options whose
 * callbacks (OnCssSaving, OnCssUrlRequest, OnResourceSaving) read those fields, so the callbacks
 * only work during a WritePage call. When the link-fix option is on, the HTML goes to a memory
 * buffer first and is rewritten against the saved CSS before it reaches the output.
 */
using System.IO;
using DraneZo;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Results;

internal sealed class PdfHtmlConverter : HtmlPageRenderer2
{
	private KeyOccurrenceCounter resourceCounter;
	private ResourceHolder resourceHolder;
	private int pageNumber;
	private readonly PdfViewHandler pdfHandler;
	private readonly bool saveDirectly;
	private PdfViewHandler GetPdfHandler()
	{
		PdfHtmlConverter _this = this;
		return _this.pdfHandler;
	}

	private bool IsSaveDirect()
	{
		PdfHtmlConverter _this = this;
		return _this.saveDirectly;
	}

	protected internal override void WritePage(global::System.Int32 page, global::System.IO.Stream output)
	{
		// Stored before saving because the resource callbacks name and place every resource under
		// this page number.
		pageNumber = page;
		global::System.IO.Stream htmlStream;
		Document document = GetPdfHandler().GetDocument8();
		// With the link fix on, HTML is buffered so it can be rewritten against the CSS after
		// saving. Otherwise it is written straight to the caller's stream.
		if (htmlOptions.PdfOptions.FixLinkIssue) {
			htmlStream = new MemoryStream();
		}
		else {
			htmlStream = output;
		}
		try {
			// The counter and holder are kept in fields for the callbacks, and the finally blocks
			// dispose them even when saving throws.
			KeyOccurrenceCounter counter = resourceCounter = new KeyOccurrenceCounter();
			try {
				ResourceHolder holder = resourceHolder = new ResourceHolder(ReleaseResource);
				try {
					HtmlSaveOptions htmlSaveOptions = CreateSaveOptions(page);
					// The document's own Save is used when saving directly or when copy protection
					// is disabled. Otherwise PdfHtmlExporter writes the HTML.
					if (IsSaveDirect() || htmlOptions.PdfOptions.DisableCopyProtection) {
						document.Save(htmlStream, htmlSaveOptions);
					}
					else {
						PdfHtmlExporter.SaveHtmlDocument(document, htmlStream, htmlSaveOptions);
					}
					if (htmlOptions.PdfOptions.FixLinkIssue) {
						// Rewinds the buffer to read the HTML back. Without a saved CSS resource
						// the buffer is copied unchanged; with one, ImageSizeMatcher rewrites the
						// links using the CSS and the buffer is disposed.
						htmlStream.Position = 0L;
						global::System.IO.Stream cssStream = resourceHolder.FindCssStream();
						if (cssStream == null) {
							StreamGuard.CopyStream(htmlStream, output, false);
						}
						else {
							cssStream.Position = 0L;
							ImageSizeMatcher.FixLinks(htmlStream, cssStream, output);
							htmlStream.Dispose();
						}
					}
				}
				finally {
					if (holder != null) {
						((global::System.IDisposable)holder).Dispose();
					}
				}
			}
			finally {
				if (counter != null) {
					((global::System.IDisposable)counter).Dispose();
				}
			}
		}
		catch (global::System.Exception ex) when (ex.Message.Contains("Font") && ex.Message.Contains("cannot be found.")) {
			// Reached only through the filter: a message containing both "Font" and "cannot be
			// found." becomes this viewer exception, and any other failure propagates as thrown.
			throw new GalnoRasViewerException("The specified default font not found. Please check that the DefaultFontName option has been set to existing font.");
		}
	}

	/// <summary>
	/// Builds the save options for one call. For a single-page render of page 3, the explicit page
	/// list is just 3 and the title is "Page 3". A whole-document render passes no page list and
	/// uses the title "Document".
	/// </summary>
	private HtmlSaveOptions CreateSaveOptions(int page)
	{
		HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions();
		htmlSaveOptions.SplitIntoPages = false;
		htmlSaveOptions.FixedLayout = htmlOptions.PdfOptions.FixedLayout;
		htmlSaveOptions.CompressSvgGraphicsIfAny = false;
		htmlSaveOptions.SaveTransparentTexts = true;
		htmlSaveOptions.SaveShadowedTextsAsTransparentTexts = true;
		htmlSaveOptions.FontSavingMode = HtmlSaveOptions.FontSavingModes.AlwaysSaveAsWOFF;
		// Raster images become external PNG files referenced from SVG when wrapping is on.
		// Otherwise they are embedded in the PNG page background.
		htmlSaveOptions.RasterImagesSavingMode = (htmlOptions.PdfOptions.WrapImagesInSvg ? HtmlSaveOptions.RasterImagesSavingModes.AsExternalPngFilesReferencedViaSvg : HtmlSaveOptions.RasterImagesSavingModes.AsEmbeddedPartsOfPngPageBackground);
		htmlSaveOptions.ImageResolution = (int)htmlOptions.PdfOptions.ImageQuality;
		htmlSaveOptions.PartsEmbeddingMode = HtmlSaveOptions.PartsEmbeddingModes.NoEmbedding;
		htmlSaveOptions.RenderTextAsImage = htmlOptions.PdfOptions.RenderTextAsImage;
		// These three callbacks send CSS and other resources through this class instead of letting
		// the saver write files itself.
		htmlSaveOptions.CustomCssSavingStrategy = OnCssSaving;
		htmlSaveOptions.CustomStrategyOfCssUrlCreation = OnCssUrlRequest;
		htmlSaveOptions.CustomResourceSavingStrategy = OnResourceSaving;
		htmlSaveOptions.PreventGlyphsGrouping = htmlOptions.PdfOptions.DisableCharsGrouping;
		htmlSaveOptions.UseZOrder = htmlOptions.PdfOptions.EnableLayeredRendering;
		// The default font is set only when one is named and PdfViewHandler finds it available.
		// Otherwise the saver keeps its own default.
		if (!string.IsNullOrEmpty(htmlOptions.DefaultFontName) && PdfViewHandler.IsFontAvailable(htmlOptions.DefaultFontName)) {
			htmlSaveOptions.DefaultFontName = htmlOptions.DefaultFontName;
		}
		// Runs after the WOFF mode is set above, so excluding fonts overrides it.
		if (htmlOptions.ExcludeFonts) {
			htmlSaveOptions.FontSavingMode = HtmlSaveOptions.FontSavingModes.DontSave;
		}
		htmlSaveOptions.ExcludeFontNameList = htmlOptions.FontsToExclude.ToArray();
		htmlSaveOptions.ExplicitListOfSavedPages = (htmlOptions.IsRenderingWholeDocument() ? null : new int[1] { page });
		htmlSaveOptions.CssClassNamesPrefix = ResolveResourceName(page);
		htmlSaveOptions.Title = (htmlOptions.IsRenderingWholeDocument() ? "Document" : $"Page {page}");
		htmlSaveOptions.IgnoredTextFontSize = 0.001f;
		htmlSaveOptions.IgnoreResourceFontErrors = true;
		return htmlSaveOptions;
	}

	private void OnCssSaving(global::DraneZo.HtmlSaveOptions.CssSavingInfo info)
	{
		// CSS is always stored as the page's .css resource with index 0 and no watermark.
		// OnCssUrlRequest builds its URL from that same resource, so the link in the HTML points
		// at the saved CSS.
		Resource resource = LoadResourcePage(".css", 0, false);
		Stream stream = CreateStream(pageNumber, resource);
		StreamHelpers2.CopyStream(info.ContentStream, stream);
		resourceHolder.AddResource(pageNumber, resource, stream);
	}

	private string OnCssUrlRequest(global::DraneZo.HtmlSaveOptions.CssUrlRequestInfo info)
	{
		info.CustomProcessingCancelled = false;
		Resource resource = LoadResourcePage(".css", 0, false);
		return CreateResourceUrl(pageNumber, resource);
	}

	private string OnResourceSaving(SaveOptions.ResourceSavingInfo info)
	{
		string extension = System.IO.Path.GetExtension(info.SupposedFileName);
		// Fonts are always flagged for watermarking. Images are flagged too when they are wrapped
		// in SVG, unless they are already SVG.
		bool shouldAddWatermark = ((htmlOptions.PdfOptions.WrapImagesInSvg && (info.ResourceType == SaveOptions.NodeLevelResourceType.Image && extension != ".svg")) || info.ResourceType == SaveOptions.NodeLevelResourceType.Font);
		// The counter is keyed by extension, so each extension has its own running index within
		// the page.
		Resource resource = LoadResourcePage(extension, resourceCounter.Increment(extension), shouldAddWatermark);
		Stream stream = CreateStream(pageNumber, resource);
		string result = CreateResourceUrl(pageNumber, resource);
		StreamHelpers2.CopyStream(info.ContentStream, stream);
		resourceHolder.AddResource(pageNumber, resource, stream);
		// The saver is given the resource's own file name and a URL built from the same resource,
		// so its references match the stored stream.
		info.SupposedFileName = resource.FileName;
		return result;
	}
}
