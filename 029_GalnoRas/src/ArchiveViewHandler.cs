/*
 * Serves an archive as viewable output. ApplyOptions casts the caller's options into the matching
 * typed field and clears the other typed fields. It then selects an entry from archiveTree by the
 * configured folder and rebuilds either a tree report (for PDF, PNG, JPG or view-info options) or
 * an HTML export document. Load, GetHtmlRenderer and the Save methods call ApplyOptions only when
 * AreEquivalent reports changed options, so an existing build is reused. CreateViewInfo and
 * CountPages read page sizes and counts from the report. Disposal releases both builds and then
 * raises Disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Represents a document handler for archives (.zip).
/// </summary>
internal sealed class ArchiveViewHandler : DocumentViewerBase<Aspose.Zip.IArchive>, IAuxDisposable
{
	#region Private Fields

	/// <summary>
	/// Hierarchy of archive entries; ApplyOptions and GetAttachments need it to be non-null.
	/// </summary>
	private TreeNode<ArchiveEntry2> archiveTree;
	private HtmlExportDocument htmlDocument;
	/// <summary>
	/// Paged report used for PDF, PNG, JPG and view-info output; replaced only through ApplyOptions
	/// or created lazily in CreateViewInfo.
	/// </summary>
	private TreeReportBuilder reportBuilder;
	private PdfViewOptions pdfOptions;
	private PngViewOptions pngOptions;
	private JpgViewOptions jpgOptions;
	private HtmlViewOptions htmlOptions;
	private ViewInfoOptions viewInfoOptions;
	/// <summary>
	/// Holds options of any type other than the five typed ones; set only when none of the casts
	/// matched.
	/// </summary>
	private BaseViewOptions otherOptions;
	private bool isDisposed;
	private EventHandler disposed;

	#endregion

	#region Constructors and Destructor

	internal ArchiveViewHandler(ILogger logger)
		: base(logger)
	{
	}

	#endregion

	#region Internal Instance Methods

	private bool IsHtmlMode() { return htmlOptions != null; }

	/// <summary>
	/// View-info options count as render mode, so view info is measured from the same tree report
	/// as PDF and image output.
	/// </summary>
	private bool IsRenderMode() { return pdfOptions != null || pngOptions != null || jpgOptions != null || viewInfoOptions != null; }

	private string GetArchiveFolder() { return GetCurrentOptions().ArchiveOptions != null ? GetCurrentOptions().ArchiveOptions.Folder : null; }

	/// <summary>
	/// Picks the title in a fallback chain. It uses the archive option's file name unless it
	/// matches the Source or Empty markers (compared through ktv()). Next it tries DocumentName(),
	/// and finally the format name joined with the extension. For example, a FileName equal to
	/// FileName.Source falls through to the document's own name.
	/// </summary>
	private string GetOutputFileName()
	{
		string fileName = null;
		if (GetCurrentOptions().ArchiveOptions != null &&
		    GetCurrentOptions().ArchiveOptions.FileName != null &&
		    GetCurrentOptions().ArchiveOptions.FileName.ktv() != FileName.Source.ktv() &&
		    GetCurrentOptions().ArchiveOptions.FileName.ktv() != FileName.Empty.ktv())
		    fileName = GetCurrentOptions().ArchiveOptions.FileName.ktv();
		if (string.IsNullOrWhiteSpace(fileName)) fileName = DocumentName();
		if (string.IsNullOrWhiteSpace(fileName))
			fileName = $"{PageCount().FileFormat}{PageCount().Extension}";
		return fileName;
	}

	/// <summary>
	/// Priority is HTML, PDF, JPG, PNG, view-info, then other. When no options have been stored yet
	/// it throws, so it must not be called before the first ApplyOptions.
	/// </summary>
	private BaseViewOptions GetCurrentOptions() =>
		(BaseViewOptions)htmlOptions ?? (BaseViewOptions)pdfOptions ?? (BaseViewOptions)jpgOptions ??
		(BaseViewOptions)pngOptions ?? (BaseViewOptions)viewInfoOptions ?? otherOptions ??
		throw new InvalidOperationException(StringTable.Lookup(678659537));

	/// <summary>
	/// Loading is handed to the host's elx call together with this handler, the load and view
	/// options and the token.
	/// </summary>
	protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions,
		CancellationToken cancellationToken) =>
		ResourceHost.GetHost().elx(ResourceHost.GetResourceStream(), "", this, loadOptions, viewOptions, cancellationToken);

	internal void ApplyOptions(BaseViewOptions viewOptions)
	{
		// Precondition: the archive payload and entry tree must already exist.
		if (Payload() == null || archiveTree == null)
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678659129), StringTable.Lookup(678659172)));
		pdfOptions = viewOptions as PdfViewOptions;
		pngOptions = viewOptions as PngViewOptions;
		jpgOptions = viewOptions as JpgViewOptions;
		htmlOptions = viewOptions as HtmlViewOptions;
		viewInfoOptions = viewOptions as ViewInfoOptions;
		if (pdfOptions == null && pngOptions == null && jpgOptions == null && htmlOptions == null && viewInfoOptions == null)
			otherOptions = viewOptions;
		// Folder is null when there are no archive options.
		var entry = ArchiveFileReader.hdw(archiveTree, GetArchiveFolder());
		if (IsRenderMode())
		{
			// The previous report is disposed before it is replaced, so repeated option changes do
			// not keep old builds alive.
			reportBuilder?.Dispose();
			reportBuilder = TreeReportBuilder.Create(entry).BuildWithTitle(GetOutputFileName());
		}
		else if (IsHtmlMode())
		{
			htmlDocument?.Dispose();
			htmlDocument = TreeWriter.BuildDocument(entry, GetOutputFileName(), ResourceLoader.ReadFlagOne(), ResourceLoader.ReadTextSetting());
		}
	}

	public override void Load(BaseViewOptions viewOptions)
	{
		if (viewOptions == null) throw new ArgumentNullException(StringTable.Lookup(678659149));
		// The null check comes first so that GetCurrentOptions, which throws when nothing is
		// stored, is only reached once some options exist. Equivalent options skip the rebuild.
		if ((htmlOptions == null && pdfOptions == null && pngOptions == null && jpgOptions == null && viewInfoOptions == null && otherOptions == null) ||
		    !AreEquivalent(GetCurrentOptions(), viewOptions)) ApplyOptions(viewOptions);
		base.Load(viewOptions);
	}

	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		// Collects the entry names reported as supported. Entries flagged by dam() are skipped.
		// dan() entries contribute their full path, and dao() entries with more than one segment
		// contribute their path without the first segment. The set ignores case, so "a/b.txt" and
		// "A/B.TXT" end up as one name.
		var entries = ArchiveFileReader.ListEntries(Payload(), HierarchyName.Empty, false);
		var supportedEntryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		foreach (var entry in entries)
		{
			if (entry.dam()) continue;
			if (entry.dan()) supportedEntryNames.Add(entry.lpq().FullPath());
			else if (entry.dao() && entry.lpq().GetSegmentCount() > 1) supportedEntryNames.Add(entry.lpq().Slice(1).FullPath());
		}

		var supportedEntries = new List<string>(supportedEntryNames);
		// When ksy() is set, the whole report is described as one tall page. Its width comes from
		// the first page, and its height is the first page's height times the page count; for
		// example, 800 pixels across 3 pages gives 2400. The report is built here if ApplyOptions
		// has not built one.
		if (GetCurrentOptions().ksy())
		{
			if (reportBuilder == null)
			{
				var entry1 = ArchiveFileReader.hdw(archiveTree, GetArchiveFolder());
				reportBuilder = TreeReportBuilder.Create(entry1).BuildWithTitle(GetOutputFileName());
			}

			var pageInfo1 = reportBuilder.GetDocument().GetPageInfo(0);
			return new ArchiveViewInfo(PageCount(), new List<Page>(1)
			{
				new Page(1, true,
					(int)ConvertUtil.PointToPixel(pageInfo1.WidthInPoints),
					(int)ConvertUtil.PointToPixel(pageInfo1.HeightInPoints) * reportBuilder.GetDocument().PageCount)
			}, supportedEntries);
		}

		// Otherwise there is one Page per report page, numbered from 1, with point sizes converted
		// to pixels.
		var pages = new List<Page>(reportBuilder.GetDocument().PageCount);
		for (var i = 0; i < reportBuilder.GetDocument().PageCount; i++)
		{
			var pageInfo2 = reportBuilder.GetDocument().GetPageInfo(i);
			var newPage =
				new Page(i + 1, true, (int)ConvertUtil.PointToPixel(pageInfo2.WidthInPoints),
					(int)ConvertUtil.PointToPixel(pageInfo2.HeightInPoints));
			pages.Add(newPage);
		}

		return new ArchiveViewInfo(PageCount(), pages, supportedEntries);
	}

	protected override int CountPages()
	{
		// HTML and other modes always report a single page.
		if (reportBuilder != null && IsRenderMode()) return reportBuilder.GetDocument().PageCount;
		return 1;
	}

	/// <summary>
	/// Walks the tree depth-first from the root and returns only entries for which dao() is true.
	/// The full path is passed as the first and third constructor arguments, and the last path
	/// segment supplies the second argument and the file type. Cancellation is checked once, before
	/// the loop.
	/// </summary>
	public override List<Attachment> GetAttachments(CancellationToken cancellationToken)
	{
		Logger().Trace(StringTable.Lookup(678659162));
		var attachments = new List<Attachment>();

		var entries = archiveTree.TraverseFromRoot(TraversalOrder.DepthFirst, SearchDirection.Forward);
		CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());
		foreach (var entry in entries)
		{
			if (!entry.GetValue().dao()) continue;
			var attachment =
				new Attachment(
					entry.GetValue().lpq().FullPath(), entry.GetValue().lpq().GetLastSegment(),
					entry.GetValue().lpq().FullPath(), FileType.FromFilePath(entry.GetValue().lpq().GetLastSegment()),
					entry.GetValue().lps());
			attachments.Add(attachment);
		}

		return attachments;
	}

	/// <summary>
	/// Writes the first dao() entry whose path equals id and whose lpt() is non-null into stream.
	/// Success returns an absent text. When nothing matches, the returned text holds a formatted
	/// message containing id.
	/// </summary>
	public override OptionalText Load(string id, Stream stream, CancellationToken cancellationToken)
	{
		StreamUtilities.ValidateWritable(stream);
		Logger().Trace(StringTable.Lookup(678665148) + id);
		var entries = ArchiveFileReader.ListEntries(Payload(), HierarchyName.Empty, true);
		CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());
		var attachment = new HierarchyName(id, false);
		foreach (var entry in entries)
		{
			if (!entry.dao() || entry.lpt() == null || !entry.lpq().Equals(attachment)) continue;
			entry.lpt().Extract(stream);
			return OptionalText.CreateAbsent();
		}

		return OptionalText.CreatePresent(string.Format(StringTable.Lookup(678665089), id));
	}

	internal HtmlExportDocument GetHtmlRenderer(HtmlViewOptions htmlViewOptions)
	{
		if (IsDisposed) throw new ObjectDisposedException(StringTable.Lookup(678659172));
		// An HTML document must already have been built by an earlier HTML load; this method only
		// rebuilds an existing one when the options differ.
		if (htmlDocument == null) throw new InvalidOperationException(StringTable.Lookup(678665210));
		if (!AreEquivalent(htmlOptions, htmlViewOptions)) ApplyOptions(htmlViewOptions);
		return htmlDocument;
	}

	internal void SavePdfPages(int[] pageIndexes, Stream output, PdfViewOptions pdfViewOptions)
	{
		StreamUtilities.ValidateWritable(output);
		if (!AreEquivalent(pdfOptions, pdfViewOptions)) ApplyOptions(pdfViewOptions);
		var indexes = new int[pageIndexes.Length];
		// Callers pass 1-based page numbers and PageSet takes 0-based indexes, so [1, 3] becomes
		// [0, 2].
		for (var i = 0; i < pageIndexes.Length; i++) indexes[i] = pageIndexes[i] - 1;
		var saveOptions = new PdfSaveOptions {PageSet = new PageSet(indexes)};
		reportBuilder.GetDocument().Save(output, saveOptions);
	}

	internal void SavePngPage(int pageIndex, Stream output, PngViewOptions pngViewOptions)
	{
		StreamUtilities.ValidateWritable(output);
		if (!AreEquivalent(pngOptions, pngViewOptions)) ApplyOptions(pngViewOptions);
		// Renders the single page pageIndex at a resolution of 300.
		var saveOptions = new ImageSaveOptions(SaveFormat.Png) {Resolution = 300f, PageSet = new PageSet(pageIndex)};
		reportBuilder.GetDocument().Save(output, saveOptions);
	}

	internal void SaveJpgPage(int pageIndex, Stream output, JpgViewOptions jpgViewOptions)
	{
		StreamUtilities.ValidateWritable(output);
		if (!AreEquivalent(jpgOptions, jpgViewOptions)) ApplyOptions(jpgViewOptions);
		// The JPEG quality comes from the options and is cast to int.
		var saveOptions = new ImageSaveOptions(SaveFormat.Jpeg)
			{Resolution = 300f, JpegQuality = (int)jpgViewOptions.Quality, PageSet = new PageSet(pageIndex)};
		reportBuilder.GetDocument().Save(output, saveOptions);
	}

	/// <summary>
	/// Two options count as equivalent when they are the same reference, or when they have the same
	/// runtime type, equal ksy, ktc, ksz and kta flags, and matching archive options. For archive
	/// options, the folder is compared ignoring case, so "Docs" equals "docs", and the file names
	/// are compared by ktv() ordinally. Properties not listed here do not trigger a rebuild.
	/// </summary>
	private static bool AreEquivalent(BaseViewOptions left, BaseViewOptions right)
	{
		if (left == right) return true;
		if (left == null || right == null) return false;
		if (left.GetType() != right.GetType()) return false;
		if (left.ksy() != right.ksy() || left.ktc() != right.ktc() || left.ksz() != right.ksz() || left.kta() != right.kta())
			return false;
		if (left.ArchiveOptions == right.ArchiveOptions) return true;
		if (left.ArchiveOptions == null || right.ArchiveOptions == null) return false;
		if (!string.Equals(left.ArchiveOptions.Folder, right.ArchiveOptions.Folder, StringComparison.OrdinalIgnoreCase))
			return false;
		if (left.ArchiveOptions.FileName == right.ArchiveOptions.FileName) return true;
		if (left.ArchiveOptions.FileName == null || right.ArchiveOptions.FileName == null) return false;
		return string.Equals(left.ArchiveOptions.FileName.ktv(), right.ArchiveOptions.FileName.ktv(), StringComparison.Ordinal);
	}

	#endregion

	#region Overridden Methods

	public bool IsDisposed => isDisposed;

	#region EventHandler Disposed

	/// <summary>
	/// Lock-free subscription: the combined delegate is stored only if the field still holds the
	/// value that was read, otherwise the loop retries with the newer value.
	/// </summary>
	public event EventHandler Disposed
	{
		add
		{
			var eventHandler1 = disposed;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler1;
				var eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
				eventHandler1 = Interlocked.CompareExchange(ref disposed, eventHandler3, eventHandler2);
			} while (eventHandler1 != eventHandler2);
		}
		remove
		{
			var eventHandler1 = disposed;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler1;
				var eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
				eventHandler1 = Interlocked.CompareExchange(ref disposed, eventHandler3, eventHandler2);
			} while (eventHandler1 != eventHandler2);
		}
	}

	#endregion

	/// <summary>
	/// Runs only when disposing and only once. Handlers of Disposed run before isDisposed is set
	/// and before the base release, so they still see IsDisposed as false.
	/// </summary>
	protected override void ReleaseManaged(bool disposing)
	{
		if (!disposing) return;
		if (isDisposed) return;
		if (reportBuilder != null)
		{
			reportBuilder.Dispose();
			reportBuilder = null;
		}

		if (htmlDocument != null)
		{
			htmlDocument.Dispose();
			htmlDocument = null;
		}

		htmlOptions = null;
		jpgOptions = null;
		pngOptions = null;
		pdfOptions = null;
		var eventHandler = disposed;
		eventHandler?.Invoke(this, EventArgs.Empty);
		isDisposed = true;
		base.ReleaseManaged(disposing);
	}

	#endregion
}
