/*
 * Trims converted documents down to a requested page selection, and adds helpers for plain-text
 * redaction, write forwarding, product naming and WOFF2 font loading. DocumentPageTrimmer.Process
 * maps the file type to a category number and looks up a trim handler for it. Most handlers use
 * GetPagesToRemove, which turns the paging options into the indexes to delete, and then remove
 * those pages. Word content is instead extracted, saved as DOCX in memory and reloaded through the
 * converter. TextRedactionDocument stores text as lines and rebuilds a word-processing document
 * from its own Save output whenever the lines have changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;
using GalnoRas.Viewer.Exceptions;

internal partial class DocumentPageTrimmer : IConvertProcessor
{
	/// <summary>
	/// Registers one trim handler per category key; TrimPages looks the key up, and a key with no
	/// entry leaves the document untouched.
	/// </summary>
	public DocumentPageTrimmer(ConverterSettings settings)
	{
		this.settings = settings;
		this.handlers = new Dictionary<int, DocumentPageTrimmer.TrimHandler>();
		this.handlers.Add(4, new DocumentPageTrimmer.TrimHandler(this.TrimWorksheets));
		this.handlers.Add(2, new DocumentPageTrimmer.TrimHandler(this.TrimPdfPages));
		this.handlers.Add(1, new DocumentPageTrimmer.TrimHandler(this.TrimWordPages));
		this.handlers.Add(5, new DocumentPageTrimmer.TrimHandler(this.TrimTiffFrames));
		this.handlers.Add(3, new DocumentPageTrimmer.TrimHandler(this.TrimSlides));
		this.handlers.Add(7, new DocumentPageTrimmer.TrimHandler(this.TrimDiagramPages));
		this.handlers.Add(10, new DocumentPageTrimmer.TrimHandler(this.TrimNotePages));
	}

	/// <summary>
	/// Clamps the requested start page to the page count, and defaults to 1 when options are
	/// absent. For example, with 5 pages and PageNumber 9 the result is 5; the lower bound is not
	/// clamped.
	/// </summary>
	protected virtual int GetFirstPageNumber(IConvertibleDocument document, IPagedQuavaLioptions options)
	{
		int num = document.PageCount();
		return Math.Min((options != null) ? options.PageNumber : 1, num);
	}

	/// <summary>
	/// Counts pages from the first requested page to the end, then caps that by PagesCount. For
	/// example, 10 pages starting at 4 gives 7, and PagesCount 2 gives 2. Without a valid license
	/// the result is also capped at 3.
	/// </summary>
	protected virtual int GetPagesCount(IConvertibleDocument document, IPagedQuavaLioptions options)
	{
		int val = document.PageCount() - this.GetFirstPageNumber(document, options) + 1;
		if (!GalnoRas.Conversion.License.HasValidLicense)
		{
			return Math.Min(3, Math.Min((options != null) ? options.PagesCount : int.MaxValue, val));
		}
		return Math.Min((options != null) ? options.PagesCount : int.MaxValue, val);
	}

	/// <summary>
	/// Null options yield an empty list, which callers treat as "no explicit page list, use the
	/// first/count range instead".
	/// </summary>
	protected static List<int> GetRequestedPages(IPageRangedQuavaLioptions options)
	{
		if (options == null)
		{
			return new List<int>();
		}
		List<int> result;
		if (GalnoRas.Conversion.License.HasValidLicense)
		{
			result = options.Pages;
		}
		else
		{
			result = new List<int>();
			// Without a license only the first three requested entries are kept, in the order
			// given.
			for (int i = 0; i < Math.Min(3, options.Pages.Count); i++)
			{
				result.Add(options.Pages[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// Offset -1 makes the indexes zero-based so they can be used directly as positions in the
	/// worksheet collection.
	/// </summary>
	private IConvertibleDocument TrimWorksheets(IConvertibleDocument document, QuavaLioptions options)
	{
		WorkbookProcessor workbook = (WorkbookProcessor)document;
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return workbook;
		}
		// Removes from the highest index down, so that each removal does not shift the positions
		// of indexes still waiting to be removed.
		for (int i = array.Length - 1; i >= 0; i--)
		{
			workbook.GetSource().Worksheets.RemoveAt(array[i]);
		}
		return workbook;
	}

	/// <summary>
	/// SVG and CGM inputs share this handler's category but are returned unchanged; only
	/// PdfPageStamper sources are trimmed.
	/// </summary>
	private IConvertibleDocument TrimPdfPages(IConvertibleDocument document, QuavaLioptions options)
	{
		if (document.FileType() == PageDescriptionLanguageFileType.Svg)
		{
			return document;
		}
		if (document.FileType() == PageDescriptionLanguageFileType.Cgm)
		{
			return document;
		}
		PdfPageStamper pdfDocument = (PdfPageStamper)document;
		// This path uses offset 0, so the values stay one-based page numbers for the PDF page
		// collection's Delete.
		int[] array = this.GetPageNumbersToRemove(document, options);
		if (array.Length == 0)
		{
			return document;
		}
		for (int i = array.Length - 1; i >= 0; i--)
		{
			int num = array[i];
			// A failure to delete one page is ignored, so the remaining pages are still processed.
			try
			{
				pdfDocument.GetSource().Pages.Delete(num);
			}
			catch
			{
			}
		}
		return pdfDocument;
	}

	/// <summary>
	/// Word documents are not trimmed in place; the wanted pages are copied into a new document
	/// that is serialized and loaded again as a fresh IConvertibleDocument.
	/// </summary>
	private IConvertibleDocument TrimWordPages(IConvertibleDocument document, QuavaLioptions options)
	{
		int firstPage = this.GetFirstPageNumber(document, options as IPagedQuavaLioptions);
		int pagesCount = this.GetPagesCount(document, options as IPagedQuavaLioptions);
		List<int> pages = GetRequestedPages(options as IPageRangedQuavaLioptions);
		WordDocumentProcessor wordDocument = (WordDocumentProcessor)document;
		// Skips the copy-and-reload round trip when the range already covers every page and no
		// explicit list was given.
		if (this.IsWholeDocumentRequested(wordDocument, options))
		{
			return document;
		}
		MemoryStream memoryStream = new MemoryStream();
		IConvertibleDocument result;
		try
		{
			if (pages.Count > 0)
			{
				// The first listed page seeds the new document, and a non-positive value falls
				// back to page 1. Later entries are appended only if they lie between 1 and the
				// page count, so out-of-range numbers are dropped silently.
				int num = (pages[0] > 0) ? pages[0] : 1;
				ZenbeMex.Document extracted = wordDocument.GetSource().ExtractPages(num - 1, 1);
				for (int i = 1; i < pages.Count; i++)
				{
					if (pages[i] > 0 && pages[i] <= document.PageCount())
					{
						int num2 = (pages[i] > 0) ? pages[i] : 1;
						// KeepDifferentStyles is used when appending, so each appended page keeps
						// its own styles where they clash with the target's.
						extracted.AppendDocument(wordDocument.GetSource().ExtractPages(num2 - 1, 1), ZenbeMex.ImportFormatMode.KeepDifferentStyles);
					}
				}
				SaveAsDocx(memoryStream, extracted);
			}
			else
			{
				ZenbeMex.Document extracted2 = wordDocument.GetSource().ExtractPages(firstPage - 1, pagesCount);
				SaveAsDocx(memoryStream, extracted2);
			}
			// Builds the load-options delegate once and stores it in the static cache field; later
			// calls reuse it.
			ConversionLoader loader = ConversionLoader.FromStream(memoryStream, DocumentPageTrimmer.LoadOptionsCache.loadOptionsFactory ?? (DocumentPageTrimmer.LoadOptionsCache.loadOptionsFactory = new Func<ConversionLoader, GalnoRas.Conversion.Options.Load.LoadOptions>(DocumentPageTrimmer.LoadOptionsCache.Instance.ToLoadOptions)));
			// The memory stream is disposed in the finally block only after CreateDocument has
			// returned.
			result = WordProcessingConverter.Create(this.settings).CreateDocument(loader);
		}
		finally
		{
			if (memoryStream != null)
			{
				memoryStream.Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// The whole document counts as requested only when the range starts at page 1, ends at the
	/// source's last page, and there is no explicit page list. The unlicensed 3-page cap therefore
	/// makes a longer document fail this test.
	/// </summary>
	private bool IsWholeDocumentRequested(WordDocumentProcessor document, QuavaLioptions options)
	{
		int firstPage = this.GetFirstPageNumber(document, options as IPagedQuavaLioptions);
		int pagesCount = this.GetPagesCount(document, options as IPagedQuavaLioptions);
		int lastPage = firstPage + pagesCount - 1;
		int pageCount = document.GetSource().PageCount;
		List<int> list = GetRequestedPages(options as IPageRangedQuavaLioptions);
		return firstPage == 1 && pageCount == lastPage && list.Count == 0;
	}

	/// <summary>
	/// Field update errors are swallowed, so a document whose fields cannot be refreshed is still
	/// saved.
	/// </summary>
	private static void SaveAsDocx(Stream output, ZenbeMex.Document document)
	{
		try
		{
			document.UpdateFields();
		}
		catch
		{
		}
		document.Save(output, ZenbeMex.SaveFormat.Docx);
	}

	/// <summary>
	/// Offset -1 gives zero-based frame indexes; non-TIFF image sources are returned unchanged.
	/// </summary>
	private IConvertibleDocument TrimTiffFrames(IConvertibleDocument document, QuavaLioptions options)
	{
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return document;
		}
		SelneNo.FileFormats.Tiff.TiffImage tiffImage = (document as ImageFrameSource)?.GetSource() as SelneNo.FileFormats.Tiff.TiffImage;
		if (tiffImage == null)
		{
			return document;
		}
		for (int i = array.Length - 1; i >= 0; i--)
		{
			// Before frame 0 is removed, frame 1 is made the active frame, so the image keeps an
			// active frame that is not the one being deleted.
			if (array[i] == 0)
			{
				tiffImage.ActiveFrame = tiffImage.Frames[1];
			}
			tiffImage.RemoveFrame(array[i]);
		}
		return document;
	}

	/// <summary>
	/// Slides are first collected by index and then removed by reference. All lookups therefore
	/// happen before any removal changes the indexes.
	/// </summary>
	private IConvertibleDocument TrimSlides(IConvertibleDocument document, QuavaLioptions options)
	{
		PresentationConverter6 presentation = (PresentationConverter6)document;
		List<Aspose.Slides.ISlide> list = new List<Aspose.Slides.ISlide>();
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return presentation;
		}
		for (int i = array.Length - 1; i >= 0; i--)
		{
			Aspose.Slides.ISlide item = presentation.GetSource().Slides[array[i]];
			list.Add(item);
		}
		foreach (Aspose.Slides.ISlide slide in list)
		{
			presentation.GetSource().Slides.Remove(slide);
		}
		return presentation;
	}

	/// <summary>
	/// Produces one-based page numbers, unlike the other handlers, which pass -1 for zero-based
	/// indexes.
	/// </summary>
	private int[] GetPageNumbersToRemove(IConvertibleDocument document, QuavaLioptions options)
	{
		return this.GetPagesToRemove(document, options, 0);
	}

	/// <summary>
	/// Returns every page index that lies outside the selection, in ascending order. Example with 5
	/// pages, PageNumber 2 and PagesCount 2 at offset -1: the kept range is 2..3, so pages 1, 4 and
	/// 5 give [0,3,4].
	/// </summary>
	private int[] GetPagesToRemove(IConvertibleDocument document, QuavaLioptions options, int offset)
	{
		List<int> list = new List<int>();
		int num = document.PageCount();
		int num2 = this.GetFirstPageNumber(document, options as IPagedQuavaLioptions);
		int num3 = num2 + this.GetPagesCount(document, options as IPagedQuavaLioptions) - 1;
		List<int> list2 = new List<int>(GetRequestedPages(options as IPageRangedQuavaLioptions));
		// Shifts the requested list into the same numbering as the output, so the Contains test
		// below compares like with like. For example, [1,3] at offset -1 becomes [0,2], giving the
		// removals [1,3,4] for 5 pages.
		for (int j = 0; j < list2.Count; j++)
		{
			list2[j] = list2[j] + offset;
		}
		for (int i = 1; i <= num; i++)
		{
			// A non-empty explicit list takes precedence, and the first/count range is ignored
			// entirely.
			if (list2.Count > 0)
			{
				if (!list2.Contains(i + offset))
				{
					list.Add(i + offset);
				}
			}
			else if (i < num2 || i > num3)
			{
				list.Add(i + offset);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// DiagramMasterCounter documents are trimmed by masters rather than pages, using the same
	/// index logic.
	/// </summary>
	private IConvertibleDocument TrimDiagramPages(IConvertibleDocument document, QuavaLioptions options)
	{
		if (document is DiagramMasterCounter)
		{
			return this.TrimDiagramMasters(document, options);
		}
		DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader)document;
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return diagram;
		}
		List<Aspose.Diagram.Page> list = new List<Aspose.Diagram.Page>();
		for (int i = array.Length - 1; i >= 0; i--)
		{
			Aspose.Diagram.Page item = diagram.GetSource().Pages[array[i]];
			list.Add(item);
		}
		foreach (Aspose.Diagram.Page page in list)
		{
			diagram.GetSource().Pages.Remove(page);
		}
		return diagram;
	}

	/// <summary>
	/// Collects master objects by zero-based index before removing any of them, so the indexes stay
	/// valid during the lookups.
	/// </summary>
	private IConvertibleDocument TrimDiagramMasters(IConvertibleDocument document, QuavaLioptions options)
	{
		DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader)document;
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return diagram;
		}
		List<Aspose.Diagram.Master> list = new List<Aspose.Diagram.Master>();
		for (int i = array.Length - 1; i >= 0; i--)
		{
			Aspose.Diagram.Master item = diagram.GetSource().Masters[array[i]];
			list.Add(item);
		}
		foreach (Aspose.Diagram.Master master in list)
		{
			diagram.GetSource().Masters.Remove(master);
		}
		return diagram;
	}

	/// <summary>
	/// Pages are located among the note document's Page child nodes by zero-based index, then
	/// removed from the document node one by one.
	/// </summary>
	private IConvertibleDocument TrimNotePages(IConvertibleDocument document, QuavaLioptions options)
	{
		NoteDocumentLoader note = (NoteDocumentLoader)document;
		int[] array = this.GetPagesToRemove(document, options, -1);
		if (array.Length == 0)
		{
			return note;
		}
		List<Aspose.Note.Page> list = new List<Aspose.Note.Page>();
		for (int i = array.Length - 1; i >= 0; i--)
		{
			Aspose.Note.Page item = note.GetSource().GetChildNodes<Aspose.Note.Page>()[array[i]];
			list.Add(item);
		}
		foreach (Aspose.Note.Page page in list)
		{
			note.GetSource().RemoveChild(page);
		}
		return note;
	}

	/// <summary>
	/// Starts from the category looked up by file extension and then overrides it for some types,
	/// so those types reach a different handler.
	/// </summary>
	protected virtual IConvertibleDocument TrimPages(IConvertibleDocument document, QuavaLioptions options)
	{
		FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
		int num = categoryMap.GetCategoryByExtension(document.FileType().Extension);
		// XPS, SVG and CGM are routed to the key 2 handler; inside it, SVG and CGM return early,
		// so only XPS is trimmed there.
		if (document.FileType() == PageDescriptionLanguageFileType.Xps || document.FileType() == PageDescriptionLanguageFileType.Svg || document.FileType() == PageDescriptionLanguageFileType.Xps || document.FileType() == PageDescriptionLanguageFileType.Cgm)
		{
			num = 2;
		}
		// AZW3 and MOBI e-books are routed to the key 1 handler and are trimmed through the Word
		// path.
		if (document.FileType() == EBookFileType.Azw3 || document.FileType() == EBookFileType.Mobi)
		{
			num = 1;
		}
		if (this.handlers.ContainsKey(num))
		{
			return this.handlers[num](document, options);
		}
		return document;
	}

	/// <summary>
	/// The cancellation token is accepted but not passed on, so trimming runs to completion once
	/// started.
	/// </summary>
	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
	{
		return this.TrimPages(document, options);
	}

	private readonly ConverterSettings settings;

	/// <summary>
	/// Maps a category key to its trim method; filled once in the constructor and only read
	/// afterwards.
	/// </summary>
	private readonly IDictionary<int, DocumentPageTrimmer.TrimHandler> handlers;

	[Serializable]
	private sealed partial class LoadOptionsCache
	{
		/// <summary>
		/// Set on first use in TrimWordPages and reused from then on.
		/// </summary>
		public static Func<ConversionLoader, GalnoRas.Conversion.Options.Load.LoadOptions> loadOptionsFactory;

		public static readonly DocumentPageTrimmer.LoadOptionsCache Instance = new DocumentPageTrimmer.LoadOptionsCache();
	}

	/// <summary>
	/// Signature shared by every trim method: each takes the document and options and returns the
	/// document to continue with, which may be a new instance.
	/// </summary>
	private delegate IConvertibleDocument TrimHandler(IConvertibleDocument document, QuavaLioptions options);
}

/// <summary>
/// Holds plain text as a list of lines that redactions edit directly. Rendering, preview and
/// document info go through a word-processing document built lazily from Save output.
/// </summary>
internal sealed class TextRedactionDocument : DocumentFormatInstance, ITextualFormatInstance, IRasterizableDocument, IPreviewable
{
	public TextRedactionDocument()
	{
		this.SetLines(new List<string>());
	}

	private ZenbeMex.Document GetDocument()
	{
		this.EnsureDocument();
		return this.document;
	}

	private List<string> GetLines()
	{
		return this.lines;
	}

	private void SetLines(List<string> value)
	{
		this.lines = value;
	}

	/// <summary>
	/// Writes each line in the system default encoding, followed by CR LF. When no valid license is
	/// present, a notice line goes first, without a trailing line break, so it runs into the first
	/// line of text.
	/// </summary>
	public override void Save(Stream output)
	{
		byte[] lineBreak = new byte[]
		{
			13,
			10
		};
		if (!LicenseManager.IsLicenseValid())
		{
			Encoding @default = Encoding.Default;
			string format = "Created with evaluation version of GalnoRas.Redaction © Example Software Inc 2001-{0}. All Rights Reserved.";
			DateTime now = DateTime.Now;
			byte[] array = @default.GetBytes(string.Format(format, now.Year));
			output.Write(array, 0, array.Length);
		}
		foreach (string text in this.GetLines())
		{
			byte[] bytes = Encoding.Default.GetBytes(text);
			output.Write(bytes, 0, bytes.Length);
			output.Write(lineBreak, 0, lineBreak.Length);
		}
	}

	/// <summary>
	/// Only replacement redactions are applied. Each match is proposed as a RedactionDescription,
	/// and rejected proposals mark the context as user-rejected instead of changing the text.
	/// </summary>
	public RedactionResult ReplaceText(Regex regex, ReplacementOptions options)
	{
		RedactionResult result;
		RedactionContext context = new RedactionContext();
		try
		{
			if (options.ActionType != RedactionActionType.Replacement)
			{
				result = RedactionResult.Skipped("This format allows only ReplaceString redactions!");
			}
			else
			{
				for (int i = 0; i < this.GetLines().Count; i++)
				{
					MatchCollection matches = regex.Matches(this.GetLines()[i]);
					// Walks the matches from last to first so that earlier match indexes stay
					// valid after a replacement. For example, in "a1b22" with \d+ and "X",
					// replacing at index 3 gives "a1bX", and then replacing at index 1 gives
					// "aXbX".
					for (int j = matches.Count - 1; j >= 0; j--)
					{
						// When the rules do not allow document-text redaction, the match is
						// skipped without being counted as rejected.
						if (context.GetRules().Allows(LicenseLevel2.DocumentText))
						{
							RedactionDescription redaction = new RedactionDescription(RedactionType.Text, RedactionActionType.Replacement, this.GetLines()[i], new TextReplacement(matches[j].Index, matches[j].Value, options.Replacement));
							if (this.IsRedactionAccepted(redaction))
							{
								string text = this.GetLines()[i].Remove(matches[j].Index, matches[j].Length);
								this.GetLines()[i] = text.Insert(matches[j].Index, options.Replacement);
							}
							else
							{
								context.SetUserRejected(true);
							}
						}
					}
				}
				result = context.BuildRedactionResult();
			}
		}
		catch (Exception ex)
		{
			// Any exception becomes a failed result that carries the exception text, rather than
			// propagating to the caller.
			result = RedactionResult.Failed(ex.ToString());
		}
		finally
		{
			// Set on every path, including skips and failures, so the next GetDocument call
			// rebuilds from the current lines.
			this.isModified = true;
		}
		return result;
	}

	/// <summary>
	/// Drops a cached document that is out of date, then reloads it from Save output. The rebuilt
	/// document therefore includes the license notice line whenever Save writes it.
	/// </summary>
	private void EnsureDocument()
	{
		if (this.document != null && this.isModified)
		{
			this.document = null;
		}
		if (this.document == null)
		{
			MemoryStream memoryStream = new MemoryStream();
			this.Save(memoryStream);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			this.document = DocumentLoader4.LoadFromStream(memoryStream);
			this.isModified = false;
		}
	}

	public IDocumentInfo GetDocumentInfo()
	{
		return WordDocumentFormat.BuildDocumentInfo(this.GetDocument(), this.GetInputLength());
	}

	public void GeneratePreview(PreviewOptions options)
	{
		new WordPagePreviewer(options, this.GetDocument()).RenderAllPages();
	}

	/// <summary>
	/// Accepts a stream as text only if it is not a loadable image, is detected as a text format,
	/// and has no disallowed control characters near its start.
	/// </summary>
	public override bool PerformBinaryCheck(Stream input)
	{
		if (SelneNo.Image.CanLoad(input))
		{
			return false;
		}
		// Rewinds the stream after the image probe so that format detection reads from the
		// beginning.
		input.Seek(0L, SeekOrigin.Begin);
		if (ZenbeMex.FileFormatUtil.DetectFileFormat(input).LoadFormat == ZenbeMex.LoadFormat.Text)
		{
			return !this.ContainsBinaryCharacters(input);
		}
		return false;
	}

	public void Rasterize(Stream output)
	{
		this.Rasterize(output, new RasterizationOptions());
	}

	/// <summary>
	/// Saves the document as PDF into memory, rewinds, and rasterizes that PDF into the output.
	/// </summary>
	public void Rasterize(Stream output, RasterizationOptions options)
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			this.GetDocument().Save(memoryStream, ZenbeMex.SaveFormat.Pdf);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			PdfRedactor.RedactStreamToRaster(memoryStream, output, options);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	/// <summary>
	/// Inspects at most the first 256 characters, and CR, LF and tab are allowed. The reader is not
	/// disposed, because disposing a StreamReader closes the underlying stream.
	/// </summary>
	private bool ContainsBinaryCharacters(Stream input)
	{
		try
		{
			input.Seek(0L, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(input);
			char[] array = new char[256];
			int num = streamReader.Read(array, 0, 256);
			for (int i = 0; i < num; i++)
			{
				if (char.IsControl(array[i]) && array[i] != '\r' && array[i] != '\n' && array[i] != '\t')
				{
					return true;
				}
			}
			return false;
		}
		finally
		{
			// Rewinds the stream whether or not binary content was found, so callers can read it
			// again from the start.
			input.Seek(0L, SeekOrigin.Begin);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ZenbeMex.Document document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isModified;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<string> lines;
}

/// <summary>
/// Write-only stream adapter that passes every write straight to the sink, with no buffering of its
/// own.
/// </summary>
internal sealed class ForwardingStream : WriteOnlyStream
{
	internal ForwardingStream(IByteSink sink)
	{
		this.sink = sink;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		this.sink.WriteBytes(buffer, offset, count);
	}

	public override void WriteByte(byte value)
	{
		this.sink.WriteByte(value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IByteSink sink;
}

/// <summary>
/// Names a product through abstract getters and formats descriptive and notice strings from them. A
/// single process-wide instance is held in a static field.
/// </summary>
internal abstract class ProductDescriptor
{
	public abstract string GetDisplayName();

	public abstract string GetPlatformName();

	public abstract string GetProductName();

	public abstract string GetShortName();

	/// <summary>
	/// Replaces the shared instance; GetInstance returns null until this has been called.
	/// </summary>
	public static void SetInstance(ProductDescriptor value)
	{
		ProductDescriptor.instance = value;
	}

	public static ProductDescriptor GetInstance()
	{
		return ProductDescriptor.instance;
	}

	public string GetDescription()
	{
		string format = "{0} for {1}";
		return string.Format(format, this.GetProductName(), this.GetPlatformName());
	}

	/// <summary>
	/// The year in the notice is taken from the local clock at each call.
	/// </summary>
	public string GetEvaluationNotice()
	{
		string format = "Created with evaluation version of {0} © Example Software Inc 2001-{1}. All Rights Reserved.";
		string productName = this.GetProductName();
		DateTime now = DateTime.Now;
		return string.Format(format, productName, now.Year);
	}

	/// <summary>
	/// Places line breaks around the product name so the banner spans several lines.
	/// </summary>
	public string GetEvaluationBanner()
	{
		string format = "Created with evaluation version of {0} {1} © Example Software Inc {2} 2001-{3}. All Rights Reserved.";
		object[] args = new object[4];
		args[0] = Environment.NewLine;
		args[1] = this.GetProductName();
		args[2] = Environment.NewLine;
		DateTime now = DateTime.Now;
		args[3] = now.Year;
		return string.Format(format, args);
	}

	private static ProductDescriptor instance;
}

/// <summary>
/// Font resource whose content must begin with a 16-byte header that matches the WOFF2 check;
/// otherwise construction fails.
/// </summary>
internal sealed class Woff2Font : FontResourceBase2
{
	/// <summary>
	/// The decoded bytes go into an owned memory stream, which is why the base constructor receives
	/// true.
	/// </summary>
	public Woff2Font(string name, string base64Content) : base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		this.contentStream = new MemoryStream();
		Base64DataUri.WriteBase64ToStream(base64Content, this.contentStream, true);
		// Only the 16 header bytes are read for validation; the position is reset to 0 afterwards.
		BufferedStreamReader2 reader = new BufferedStreamReader2(this.contentStream, 16);
		if (!Woff2Font.HasWoff2Signature(reader.ReadBytes(16)))
		{
			// The owned stream is released before throwing, because no font object will take
			// ownership of it.
			this.contentStream.Dispose();
			throw new InvalidFontFormatException("Base64-encoded string is not a WOFF2 font");
		}
		this.fontName = Path.GetFileNameWithoutExtension(name);
		this.cachedContent = base64Content;
		this.contentStream.Position = 0L;
		this.initialPosition = 0L;
	}

	/// <summary>
	/// Ownership is the inverse of leaveOpen. Content is taken to start at the stream's current
	/// position, not at its beginning.
	/// </summary>
	public Woff2Font(string name, Stream stream, bool leaveOpen) : base(!leaveOpen)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamGuard.ValidateReadableStream(stream, true);
		this.initialPosition = stream.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 16);
		byte[] array = reader.ReadBytes(16);
		// Restores the original position after reading the header, so later reads see the whole
		// font.
		stream.Position = this.initialPosition;
		if (!Woff2Font.HasWoff2Signature(array))
		{
			throw new InvalidFontFormatException("Binary content is not a WOFF2 font");
		}
		this.fontName = Path.GetFileNameWithoutExtension(name);
		this.contentStream = stream;
	}

	/// <summary>
	/// Reads the header and restores the original position, so probing leaves the stream where it
	/// was.
	/// </summary>
	public static bool IsWoff2Stream(Stream stream)
	{
		StreamGuard.ValidateReadableStream(stream, true);
		long position = stream.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 16);
		byte[] array = reader.ReadBytes(16);
		stream.Position = position;
		return Woff2Font.HasWoff2Signature(array);
	}

	/// <summary>
	/// Decodes the entire base64 string, not just the header. Invalid base64 makes
	/// Convert.FromBase64String throw a FormatException.
	/// </summary>
	public static bool IsWoff2Base64(string base64Content)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		return Woff2Font.HasWoff2Signature(Convert.FromBase64String(base64Content));
	}

	/// <summary>
	/// Returns false for null or short input. Otherwise bytes 0 to 3 must equal fixed values, and
	/// bytes 14 and 15 must both be zero.
	/// </summary>
	private static bool HasWoff2Signature(byte[] header)
	{
		return header != null && header.Length >= 16 && header[0] == 119 && header[1] == 79 && header[2] == 70 && header[3] == 50 && header[14] == 0 && header[15] == 0;
	}

	public override FontFormat GetFileInfo()
	{
		return Woff2Font.woff2Format;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontFormat woff2Format = FontFormat.GetWoff2();
}
