/*
 * Wraps a spreadsheet workbook as a comparison source. Construction records the sheet count, the
 * file type and one page size per worksheet; when built from a document, it also records the
 * stream length and the detected save format. Worksheets become the subdivisions the comparer
 * walks, and their item names form the text that sets character ranges before each comparison.
 * Compare diffs against one other source and stamps that source's title onto changed nodes.
 * CompareMany diffs against each target in turn and merges the lists, and both return a saver
 * using the format detected at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Document = GalnoRas.Comparison.Document;
using FileType = GalnoRas.Comparison.Result.FileType;
using License = GalnoRas.Comparison.License;
using Metered = GalnoRas.Comparison.Metered;
using PageInfo = GalnoRas.Comparison.Result.PageInfo;
using Rectangle = GalnoRas.Comparison.Result.Rectangle;
using SaveFormat = Aspose.Cells.SaveFormat;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;

internal sealed class WorkbookDocumentInfo : ComparisonSourceBase, IDocumentInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Workbook workbook;

	/// <summary>
	/// Stream length of the source document, feeding Size and the metered megabytes; stays zero
	/// when the instance is built directly from a Workbook.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long byteCount;

	/// <summary>
	/// Format the comparison result is saved in; only the Document constructor sets it, otherwise
	/// it keeps the enum default.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SaveFormat saveFormat;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string itemName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Rectangle bounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IShapeStyle target;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType fileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pageCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long size;

	/// <summary>
	/// One entry per worksheet in sheet order, numbered from 1, filled by LoadPagesInfo.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<PageInfo> pagesInfo;

	public FileType FileType
	{
		get
		{
			return fileType;
		}
		set
		{
			fileType = value;
		}
	}

	public int PageCount
	{
		get
		{
			return pageCount;
		}
		set
		{
			pageCount = value;
		}
	}

	public long Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public List<PageInfo> PagesInfo
	{
		get
		{
			return pagesInfo;
		}
		set
		{
			pagesInfo = value;
		}
	}

	/// <summary>
	/// The chained constructor opens the workbook and loads raw page sizes before this body runs.
	/// </summary>
	internal WorkbookDocumentInfo(Document document)
		: this(CellsConverter.OpenWorkbook(document))
	{
		// Opening the workbook has already read the stream, so it is rewound before format
		// detection reads it again.
		document.Stream.Position = 0L;
		saveFormat = DetectSaveFormat(document.Stream, document.Password);
		byteCount = document.Stream.Length;
		Size = byteCount;
		// Page sizes are scaled only here, so an instance built straight from a Workbook keeps the
		// unscaled values.
		foreach (PageInfo item in PagesInfo)
		{
			ScalePage(item.Width, item.Height, 600, 600, item);
		}
	}

	internal WorkbookDocumentInfo(Workbook sourceWorkbook)
	{
		workbook = sourceWorkbook;
		PageCount = sourceWorkbook.Worksheets.Count;
		FileType = DetectFileType();
		// Starts with an empty style-change list so later checks on StyleChanges see a count of
		// zero rather than no list.
		StyleChanges(new List<StyleChangeInfo>());
		LoadPagesInfo(sourceWorkbook);
	}

	internal override string ItemName()
	{
		return itemName;
	}

	internal override void ItemName(string value)
	{
		itemName = value;
	}

	internal override Rectangle Bounds()
	{
		return bounds;
	}

	internal override void Bounds(Rectangle value)
	{
		bounds = value;
	}

	internal override int Index()
	{
		return index;
	}

	internal override void Index(int value)
	{
		index = value;
	}

	[SpecialName]
	internal sealed override IShapeStyle Target()
	{
		return target;
	}

	[SpecialName]
	internal sealed override void Target(IShapeStyle value)
	{
		target = value;
	}

	[SpecialName]
	internal override string Label()
	{
		return "Workbook";
	}

	[SpecialName]
	internal override DocumentPartBase[] GetSubdivisions()
	{
		// Builds fresh wrappers on every call, one per worksheet and in worksheet order, so
		// callers get new objects each time.
		List<DocumentPartBase> list = new List<DocumentPartBase>();
		foreach (Worksheet item in workbook.Worksheets)
		{
			list.Add((DocumentPartBase)new ContainerItem3(item));
		}
		return list.ToArray();
	}

	internal override long ByteCount()
	{
		return byteCount;
	}

	internal override FileAuthorMetadata Author()
	{
		FileAuthorMetadata fileAuthorMetadata = new FileAuthorMetadata();
		fileAuthorMetadata.Author = workbook.BuiltInDocumentProperties.Author;
		fileAuthorMetadata.LastSaveBy = workbook.BuiltInDocumentProperties.LastSavedBy;
		fileAuthorMetadata.Company = workbook.BuiltInDocumentProperties.Company;
		fileAuthorMetadata.CreationTime(workbook.BuiltInDocumentProperties.CreatedTime);
		fileAuthorMetadata.ModificationTime(workbook.BuiltInDocumentProperties.LastSavedTime);
		fileAuthorMetadata.LastPrintTime(workbook.BuiltInDocumentProperties.LastPrinted);
		return fileAuthorMetadata;
	}

	internal override IComparisonResult Compare(ComparisonSourceBase other, CompareOptions compareOptions, SaveOptions saveOptions)
	{
		if (License.IsLicenseExpired)
		{
			// Bytes of both sources as megabytes; for example 3145728 + 1048576 bytes gives 4.0.
			double sizeInMegabytes = ((double)byteCount + (double)other.ByteCount()) / 1048576.0;
			Metered.RecordConsumptionQuantity(sizeInMegabytes);
			Metered.RecordConsumptionUnits(sizeInMegabytes);
			RuntimeBridge.GetInstance().Refresh();
		}
		// Character ranges are derived from the item names of both sides joined together.
		compareOptions.SetCharRangesFromText(GetTextContent() + other.GetTextContent());
		switch (saveOptions.CloneMetadataType)
		{
		case MetadataType.Source:
			compareOptions.SetAuthorMetadata(Author());
			break;
		case MetadataType.Target:
			compareOptions.SetAuthorMetadata(other.Author());
			break;
		default:
			compareOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
			break;
		}
		// Each side goes in as a one-element array, so the comparer matches the two workbooks as
		// single roots.
		ChangeStateBase[] sources = new ChangeStateBase[1] { this };
		ChangeStateBase[] targets = new ChangeStateBase[1] { other };
		ComponentComparer2 comparer = new ComponentComparer2();
		LoggerHub.LogTrace("Start comparing document.");
		List<ChangeStateBase> list = comparer.CompareComponents(sources, targets, compareOptions, new ChangeOptionsFactory2());
		LoggerHub.LogTrace("End comparing document.");
		// Stamps the other side's Title, which is its last-saved-by value or the placeholder text,
		// onto changed nodes.
		ApplyAuthors(list, other.Title());
		return new CellsComparisonSaver(compareOptions, list, saveFormat);
	}

	internal override IComparisonResult CompareMany(List<ComparisonSourceBase> others, CompareOptions compareOptions, SaveOptions saveOptions)
	{
		if (License.IsLicenseExpired)
		{
			// Metered size covers this workbook plus every target.
			long totalBytes = 0L;
			for (int i = 0; i < others.Count; i++)
			{
				totalBytes += others[i].ByteCount();
			}
			double sizeInMegabytes = ((double)byteCount + (double)totalBytes) / 1048576.0;
			Metered.RecordConsumptionQuantity(sizeInMegabytes);
			Metered.RecordConsumptionUnits(sizeInMegabytes);
			RuntimeBridge.GetInstance().Refresh();
		}
		switch (saveOptions.CloneMetadataType)
		{
		case MetadataType.Source:
			compareOptions.SetAuthorMetadata(Author());
			break;
		case MetadataType.Target:
			// Target metadata comes from the first target only.
			compareOptions.SetAuthorMetadata(others[0].Author());
			break;
		default:
			compareOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
			break;
		}
		List<List<ChangeStateBase>> list = new List<List<ChangeStateBase>>();
		ChangeStateBase[] sources = new ChangeStateBase[1] { this };
		// Each pair gets its own character ranges, so compareOptions ends up holding the ranges of
		// the last pair.
		for (int j = 0; j < others.Count; j++)
		{
			compareOptions.SetCharRangesFromText(GetTextContent() + others[j].GetTextContent());
			list.Add(new ComponentComparer2().CompareComponents(sources, new ChangeStateBase[1] { others[j] }, compareOptions, new ChangeOptionsFactory2()));
		}
		LoggerHub.LogTrace("comparing " + others.Count.ToString() + " documents");
		// The merge step uses fresh default options rather than the caller's compareOptions.
		DocumentComparer documentComparer = new DocumentComparer(new CompareOptions(), new ChangeOptionsFactory2());
		LoggerHub.LogTrace("Started multi-comparing cells documents");
		List<ChangeStateBase> list2 = documentComparer.Compare(list.ToArray());
		LoggerHub.LogTrace("Finished multi-comparing cells documents");
		// Unlike Compare, no author is stamped onto the merged changes.
		return new CellsComparisonSaver(compareOptions, list2, saveFormat);
	}

	internal override string GetTextContent()
	{
		// Two parts named "A" and "B" give "A B " with a trailing space; a workbook with no parts
		// gives an empty string.
		string text = string.Empty;
		DocumentPartBase[] array = GetSubdivisions();
		foreach (DocumentPartBase part in array)
		{
			text = text + part.ItemName() + " ";
		}
		return text;
	}

	internal override object Value()
	{
		return workbook;
	}

	internal override List<ChangeStateBase> GetComponents()
	{
		List<ChangeStateBase> list = new List<ChangeStateBase>();
		DocumentPartBase[] array = GetSubdivisions();
		foreach (DocumentPartBase part in array)
		{
			list.Add((ChangeStateBase)part);
		}
		return list;
	}

	public override string Title()
	{
		// A null last-saved-by yields a fixed placeholder, while an empty string is passed through
		// unchanged.
		if (workbook.BuiltInDocumentProperties.LastSavedBy == null)
		{
			return "Authors does not exist.";
		}
		return workbook.BuiltInDocumentProperties.LastSavedBy;
	}

	/// <summary>
	/// Enlarges a page proportionally when either side is below half the minimum, using the larger
	/// of the two factors so both sides reach at least half. Larger pages are written back
	/// unchanged.
	/// </summary>
	private static void ScalePage(int width, int height, int minWidth, int minHeight, PageInfo pageInfo)
	{
		int halfWidth = minWidth / 2;
		int halfHeight = minHeight / 2;
		if (width < halfWidth || height < halfHeight)
		{
			// Example with minimums of 600: an 8 x 11 page gives factors 300/8 = 37.5 and 300/11 ≈
			// 27.3, so 37.5 is used and the page becomes 300 x 412.
			double scaleX = (double)halfWidth / (double)width;
			double scaleY = (double)halfHeight / (double)height;
			double scale = Math.Max(scaleX, scaleY);
			width = (int)((double)width * scale);
			height = (int)((double)height * scale);
		}
		pageInfo.Width = width;
		pageInfo.Height = height;
	}

	private static void ApplyAuthors(IList<ChangeStateBase> changes, string author)
	{
		// Walks the change tree depth first, descending into CompositeNode4 children after
		// handling the node itself.
		for (int i = 0; i < changes.Count; i++)
		{
			if (changes[i].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || changes[i].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted || changes[i].StyleChanges().Count > 0)
			{
				ApplyAuthor(changes[i], author);
			}
			if (changes[i] is CompositeNode4 && ((CompositeNode4)changes[i]).children.Count > 0)
			{
				ApplyAuthors(((CompositeNode4)changes[i]).children, author);
			}
		}
	}

	private static void ApplyAuthor(ChangeStateBase change, string author)
	{
		// Inserted nodes get the author as their text; deleted or restyled nodes have their style
		// list replaced by a single entry holding the author.
		if (change.ChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted)
		{
			change.Text(author);
		}
		else if (change.ChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || change.StyleChanges().Count > 0)
		{
			change.StyleChanges(new List<string> { author });
		}
	}

	private static SaveFormat DetectSaveFormat(Stream stream, string password)
	{
		// Any failure, including a detected name that has no matching SaveFormat member, falls
		// back to Xlsx.
		FileFormatDetector detector = new FileFormatDetector();
		try
		{
			string text = detector.DetectWithPassword(new StreamSource(stream), password).ToString();
			// The detected format is mapped by its enum name, so the name must match a SaveFormat
			// member exactly.
			return (SaveFormat)Enum.Parse(typeof(SaveFormat), text);
		}
		catch
		{
			return SaveFormat.Xlsx;
		}
	}

	private FileType DetectFileType()
	{
		FileFormatType fileFormat = workbook.FileFormat;
		switch (fileFormat)
		{
		case FileFormatType.Excel97To2003:
			return FileType.XLS;
		case FileFormatType.Xlsx:
			return FileType.XLSX;
		case FileFormatType.Xlsm:
			return FileType.XLSM;
		case FileFormatType.Xltm:
			return FileType.XLTM;
		case FileFormatType.Xlsb:
			return FileType.XLSB;
		}
		// Formats not covered by the named cases are checked by numeric code: 22 to 25 map to XLS,
		// 52 to XLT, and anything else is UNKNOWN.
		int formatCode = (int)fileFormat;
		if (formatCode >= 22 && formatCode <= 25)
		{
			return FileType.XLS;
		}
		if (formatCode == 52)
		{
			return FileType.XLT;
		}
		return FileType.UNKNOWN;
	}

	private void LoadPagesInfo(Workbook sourceWorkbook)
	{
		PagesInfo = new List<PageInfo>();
		// Renders each sheet as one whole page so there is one size per worksheet.
		ImageOrPrintOptions options = new ImageOrPrintOptions
		{
			OnePagePerSheet = true,
			OnlyArea = false
		};
		// The counter starts at 1 so PageInfo numbers are 1-based, while worksheet indexing uses i
		// - 1.
		for (int i = 1; i <= sourceWorkbook.Worksheets.Count; i++)
		{
			int sheetIndex = i - 1;
			SheetRender render = new SheetRender(sourceWorkbook.Worksheets[sheetIndex], options);
			if (render.PageCount != 0)
			{
				// Inch sizes are truncated to whole numbers, so 8.5 x 11 becomes 8 x 11.
				System.Drawing.Size siz = new System.Drawing.Size((int)render.GetPageSizeInch(0)[0], (int)render.GetPageSizeInch(0)[1]);
				PagesInfo.Add(new PageInfo(i, siz.Width, siz.Height));
			}
			else
			{
				// Sheets with nothing to render get a 1 x 1 page, which the Document constructor
				// then scales to 300 x 300.
				PagesInfo.Add(new PageInfo(i, 1, 1));
			}
		}
	}
}
