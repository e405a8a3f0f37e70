/*
 * Extracts field data from a document with templates, using either OCR extraction
 * (TemplateFieldExtractor) or text scanning (TemplateScanner). Each entry point checks its
 * arguments, puts image files on the OCR path, and returns null when document.IsValid rejects the
 * capability string for the chosen path. ExtractData handles one page. ExtractCollectionData first
 * picks the template whose fixed field values best match OCR-recognized text. ExtractPagesData
 * returns a lazy sequence that builds one page result per page while it is enumerated, and
 * GetTemplateItems turns recognized text areas into hidden template fields.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class ExtractionService
{
	/// <summary>
	/// Only holds the arguments; each GetEnumerator call starts a new enumerator, so no scanning or
	/// OCR runs until iteration.
	/// </summary>
	private sealed class TemplatePageDataEnumerable : IEnumerable<DocumentPageData>, global::System.Collections.IEnumerable
	{
		private DocumentBase document;

		private Template template;

		private bool useOcr;

		private OcrOptionsBuilder ocrOptions;

		public TemplatePageDataEnumerable(DocumentBase document, Template template, bool useOcr, OcrOptionsBuilder ocrOptions)
		{
			if (document == null)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(844074481));
			}
			if (template == null)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(844074490));
			}
			this.document = document;
			this.template = template;
			this.useOcr = useOcr;
			this.ocrOptions = ocrOptions;
		}

		public IEnumerator<DocumentPageData> GetEnumerator()
		{
			return new TemplatePageDataEnumerator(document, template, useOcr, ocrOptions);
		}

		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Steps through page indices and builds one DocumentPageData on each MoveNext, choosing the
	/// scanner or the OCR extractor from useOcr.
	/// </summary>
	private sealed class TemplatePageDataEnumerator : IEnumerator<DocumentPageData>, IDisposable, global::System.Collections.IEnumerator
	{
		private DocumentBase document;

		private Template template;

		private IntRangeEnumerator pages;

		private DocumentPageData current;

		private bool useOcr;

		private OcrOptionsBuilder ocrOptions;

		public DocumentPageData Current => current;

		object global::System.Collections.IEnumerator.Current => current;

		public TemplatePageDataEnumerator(DocumentBase document, Template template, bool useOcr, OcrOptionsBuilder ocrOptions)
		{
			if (document == null)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(844074479));
			}
			if (template == null)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(844074384));
			}
			this.document = document;
			this.template = template;
			this.useOcr = useOcr;
			this.ocrOptions = ocrOptions;
			// Pages run from 0 to document.GetId() - 1, and Current stays null until the first
			// MoveNext.
			pages = new IntRangeEnumerator(0, document.GetId() - 1);
			current = null;
		}

		public void Dispose()
		{
			if (pages != null)
			{
				pages.Dispose();
				pages = null;
			}
		}

		public bool MoveNext()
		{
			if (!pages.MoveNext())
			{
				return false;
			}
			int? pageIndex = pages.Current;
			// The scanner uses the source of the OCR options when they are given and the
			// document's preview options otherwise; the OCR extractor receives ocrOptions as they
			// are.
			FieldDataCollection collection = ((!useOcr) ? ((FieldDataCollection)new TemplateScanner(document, template, pageIndex.Value, (ocrOptions == null) ? document.CreatePreviewOptions() : ocrOptions.Source())) : ((FieldDataCollection)new TemplateFieldExtractor(document, template, pageIndex.Value, ocrOptions)));
			current = new DocumentPageData(template, collection, pageIndex.Value);
			return true;
		}

		public void Reset()
		{
			// Clears current as well, so Current is null again until the next MoveNext.
			pages.Reset();
			current = null;
		}
	}

	public static IEnumerable<TemplateItem> GetTemplateItems(DocumentBase document, RecognitionOptions options)
	{
		// The page size is the document page size times the zoom factor, matching the rendered
		// page stream that is sent to OCR.
		Size size = new Size(document.GetDocumentInfo().Pages[options.GetLimit()].Width * options.GetOptions().Source().GetZoomFactor(), document.GetDocumentInfo().Pages[options.GetLimit()].Height * options.GetOptions().Source().GetZoomFactor());
		Page page = new Page(options.GetLimit(), size);
		// With a tolerance set, coordinates are scaled so that the page width equals it; for
		// example, tolerance 800 on a 1600-wide page gives a scale of 0.5. Without a tolerance the
		// scale is 1.
		double scale = ((!options.GetTolerance().HasValue) ? 1.0 : (options.GetTolerance().Value / page.Size.Width));
		double pageWidth = scale * page.Size.Width;
		using (Stream input = document.GetPageStream(options.GetLimit(), options.GetOptions().Source()))
		{
			IList<PageTextArea> textAreas = document.GetOcrConnector().RecognizeTextAreas(input, page, options.GetOptions().BuildOptions());
			List<TemplateItem> items = new List<TemplateItem>();
			for (int i = 0; i < textAreas.Count; i++)
			{
				PageTextArea pageTextArea = textAreas[i];
				Rectangle rectangle = pageTextArea.Rectangle;
				// Both position and size of each area are multiplied by the same scale, keeping
				// the boxes consistent with pageWidth.
				Rectangle position = new Rectangle(new Point(rectangle.Position.X * scale, rectangle.Position.Y * scale), new Size(rectangle.Size.Width * scale, rectangle.Size.Height * scale));
				// The key is the label followed by the invariant-culture index, so label "F" gives
				// "F0", "F1", and so on.
				string key = options.GetLabel() + i.ToString(CultureInfo.InvariantCulture);
				TemplateField templateField = new TemplateField(new TemplateFixedPosition(position), key, pageWidth, false);
				templateField.IsHidden = true;
				templateField.Value = pageTextArea.Text;
				items.Add(templateField);
			}
			return items;
		}
	}

	public static DocumentData ExtractData(DocumentBase document, Template template, ExtractionOptions options)
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074373));
		}
		if (template == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074382));
		}
		// OCR is used when the options ask for it, and image files are always moved onto the OCR
		// path.
		bool useOcr = options != null && options.UseOcr();
		if (!useOcr && document.GetDocumentInfo().FileType.Format == FileFormat.Image)
		{
			useOcr = true;
		}
		// A rejected capability returns null rather than throwing; each path checks its own
		// capability string.
		if (!document.IsValid(ResourceStrings.GetString(844077331)) && !useOcr)
		{
			return null;
		}
		if (!document.IsValid(ResourceStrings.GetString(844077848)) && useOcr)
		{
			return null;
		}
		List<FieldData> list = new List<FieldData>();
		// Without options the first page, index 0, is processed.
		int pageIndex = options?.GetPageIndex() ?? 0;
		// Without options, both paths build their settings from the document's preview options.
		FieldDataCollection collection = ((!useOcr) ? ((FieldDataCollection)new TemplateScanner(document, template, pageIndex, (options == null || options.GetOcrOptions() == null) ? document.CreatePreviewOptions() : options.GetOcrOptions().Source())) : ((FieldDataCollection)new TemplateFieldExtractor(document, template, pageIndex, (options == null) ? document.CreateOcrPreviewOptions() : options.GetOcrOptions())));
		list.AddRange(collection);
		return new DocumentData(template, list);
	}

	public static DocumentData ExtractCollectionData(DocumentBase document, TemplateCollection templates, ExtractionOptions options)
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074419));
		}
		if (templates == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074404));
		}
		bool useOcr = options != null && options.UseOcr();
		if (!useOcr && document.GetDocumentInfo().FileType.Format == FileFormat.Image)
		{
			useOcr = true;
		}
		if (!document.IsValid(ResourceStrings.GetString(844077331)) && !useOcr)
		{
			return null;
		}
		if (!document.IsValid(ResourceStrings.GetString(844077848)) && useOcr)
		{
			return null;
		}
		// Every template needs at least one hidden field; a template without one throws before any
		// OCR runs.
		foreach (Template item in templates)
		{
			if (!HasHiddenField(item))
			{
				throw new InvalidOperationException(ResourceStrings.GetString(844074409));
			}
		}
		List<FieldData> list = new List<FieldData>();
		int pageIndex = options?.GetPageIndex() ?? 0;
		// The chosen template is always extracted through the OCR extractor, whatever useOcr is;
		// useOcr only affects the capability checks above.
		Template template = SelectBestTemplate(document, templates, options);
		FieldDataCollection collection = new TemplateFieldExtractor(document, template, pageIndex, (options == null) ? document.CreateOcrPreviewOptions() : options.GetOcrOptions());
		list.AddRange(collection);
		return new DocumentData(template, list);
	}

	/// <summary>
	/// Returns true at the first TemplateField marked hidden. Items that are not fields are
	/// skipped, and a template with no hidden field gives false.
	/// </summary>
	private static bool HasHiddenField(Template template)
	{
		foreach (TemplateItem item in template)
		{
			TemplateField templateField = item as TemplateField;
			if (templateField == null)
			{
				continue;
			}
			if (templateField.IsHidden)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs OCR on the page once, indexes the text areas by their text, and scores each template by
	/// how many fixed field values appear there. An empty collection returns null.
	/// </summary>
	private static Template SelectBestTemplate(DocumentBase document, TemplateCollection templates, ExtractionOptions options)
	{
		IDocumentInfo documentInfo = document.GetDocumentInfo();
		// Without options, the OCR preview options and the first page are used.
		OcrOptionsBuilder ocrOptions = (options == null) ? document.CreateOcrPreviewOptions() : options.GetOcrOptions();
		int pageIndex = options?.GetPageIndex() ?? 0;
		double zoom = ocrOptions.Source().GetZoomFactor();
		Size size = new Size(documentInfo.Pages[pageIndex].Width * zoom, documentInfo.Pages[pageIndex].Height * zoom);
		Page page = new Page(pageIndex, size);
		Stream input;
		IList<PageTextArea> textAreas;
		using (input = document.GetPageStream(pageIndex, ocrOptions.Source()))
		{
			textAreas = document.GetOcrConnector().RecognizeTextAreas(input, page, ocrOptions.BuildOptions());
		}
		Dictionary<string, PageTextArea> dictionary = TemplateFieldExtractor.IndexTextAreasByText(textAreas);
		List<Template> candidates = new List<Template>(templates);
		// Starting at int.MinValue means the first candidate is taken even with zero matches. The
		// strict comparison keeps the earlier template on ties, so scores 2, 3, 3 select the
		// second template.
		int bestScore = int.MinValue;
		Template result = null;
		for (int i = 0; i < candidates.Count; i++)
		{
			Template template = candidates[i];
			int score = CountMatches(TemplateFieldExtractor.IndexFixedFields(template), dictionary);
			if (score > bestScore)
			{
				bestScore = score;
				result = template;
			}
		}
		return result;
	}

	/// <summary>
	/// Counts the fields whose Value is a key in textAreas with a non-null area; null field entries
	/// are skipped.
	/// </summary>
	private static int CountMatches(Dictionary<string, TemplateField> fields, Dictionary<string, PageTextArea> textAreas)
	{
		TemplateField templateField = null;
		int count = 0;
		foreach (TemplateField value in fields.Values)
		{
			templateField = value;
			if (templateField == null)
			{
				continue;
			}
			if (textAreas.TryGetValue(templateField.Value, out PageTextArea textArea) && textArea != null)
			{
				count++;
			}
		}
		return count;
	}

	public static IEnumerable<DocumentPageData> ExtractPagesData(DocumentBase document, Template template, ExtractionOptions options)
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074239));
		}
		if (template == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074208));
		}
		// The checks here run at once; only the per-page extraction is deferred to enumeration.
		bool useOcr = options != null && options.UseOcr();
		if (!useOcr && document.GetDocumentInfo().FileType.Format == FileFormat.Image)
		{
			useOcr = true;
		}
		if (!document.IsValid(ResourceStrings.GetString(844077331)) && !useOcr)
		{
			return null;
		}
		if (!document.IsValid(ResourceStrings.GetString(844077848)) && useOcr)
		{
			return null;
		}
		OcrOptionsBuilder ocrOptions = (options == null) ? document.CreateOcrPreviewOptions() : options.GetOcrOptions();
		return new TemplatePageDataEnumerable(document, template, useOcr, ocrOptions);
	}
}
