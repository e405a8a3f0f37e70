/*
 * Wraps a workbook read from the given stream and exposes its metadata through the base document
 * package. The constructor builds the workbook first and passes it to a package builder, an
 * inspection registry and a statistics reader, then registers factories for the inspection and
 * statistics properties. Saving reloads the workbook and rewrites the whole stream. Pages are
 * built from visible worksheets only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a spreadsheet document metadata package.
/// </summary>
[ComVisible(false)]
public class SpreadsheetRootPackage : DocumentRootPackage<SpreadsheetPackage>
{
	/// <summary>
	/// This one workbook is shared by the builder, registry and statistics fields, and it is the
	/// only object yielded for disposal.
	/// </summary>
	private readonly WorkbookDocument2 workbook;

	private readonly SpreadsheetPackageBuilder packageBuilder;

	private readonly PackageRegistry packageRegistry;

	private readonly WorkbookStatistics statistics;

	internal SpreadsheetRootPackage(Stream stream, LoadOptions3 fileFormatProvider, LoadOptions loadOptions)
		: base(stream)
	{
		// Must be created before the helpers below, because each of them receives this instance.
		workbook = new WorkbookDocument2(stream, fileFormatProvider, loadOptions);
		packageBuilder = new SpreadsheetPackageBuilder(workbook, GetIsLoaded());
		packageRegistry = new PackageRegistry(workbook);
		statistics = new WorkbookStatistics(workbook);
		AddPropertyFactory("InspectionPackage", CreateInspectionPackage, true);
		AddPropertyFactory("DocumentStatistics", CreateDocumentStatistics, true);
	}

	/// <summary>
	/// Gets the spreadsheet file type package.
	/// </summary>
	public new SpreadsheetTypePackage FileType => (SpreadsheetTypePackage)base.FileType;

	/// <summary>
	/// Gets the document inspection package.
	/// </summary>
	public new SpreadsheetInspectionPackage InspectionPackage
	{
		get
		{
			// Reading this before the document is loaded throws the inspection exception rather
			// than returning the null that CreateInspectionPackage would give.
			Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
			return GetValue("InspectionPackage").ToClass<SpreadsheetInspectionPackage>();
		}
	}

	/// <summary>
	/// Gets the document statistics.
	/// </summary>
	public new DocumentStatistics DocumentStatistics
	{
		get
		{
			Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
			return GetValue("DocumentStatistics").ToClass<DocumentStatistics>();
		}
	}

	internal override bool GetIsEnabled()
	{
		return workbook.GetSaveOptions().IsEnabled();
	}

	internal override FileTypePackage GetFileTypePackage()
	{
		SpreadsheetFormatResolver formatResolver = new SpreadsheetFormatResolver(workbook.GetSaveOptions());
		ExcelMimeTypeProvider mimeTypeProvider = new ExcelMimeTypeProvider(workbook.GetSaveOptions());
		return new SpreadsheetTypePackage(mimeTypeProvider.GetMimeType(), formatResolver.GetSpreadsheetFormat(), GetFileExtension());
	}

	internal override void SaveCore(Stream stream)
	{
		base.SaveCore(stream);
		workbook.Load();
		// Truncates the target so that bytes from longer earlier content do not trail the newly
		// saved workbook.
		stream.SetLength(0L);
		workbook.SaveTo(stream);
	}

	internal override SpreadsheetPackage CreateProperties()
	{
		SpreadsheetPackage spreadsheetPackage = packageBuilder.CreatePackage();
		spreadsheetPackage.CommitStore();
		return spreadsheetPackage;
	}

	internal override void ApplyProperties(SpreadsheetPackage package)
	{
		packageBuilder.ApplyToWorkbook(package);
	}

	internal override IEnumerable<IDisposable> EnumerateDisposables()
	{
		yield return workbook;
	}

	internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
	{
		return new WorkbookPreviewRenderer2(previewOptions, workbook.GetValue());
	}

	internal override ReadOnlyList<PageInfo> GetPages()
	{
		ReadOnlyList<PageInfo> readOnlyList = new ReadOnlyList<PageInfo>();
		// Hidden worksheets are skipped but still advance i, so page numbers follow worksheet
		// positions: visible, hidden, visible sheets give pages numbered 1 and 3.
		for (int i = 0; i < workbook.GetValue().Worksheets.Count; i++)
		{
			Aspose.Cells.Worksheet worksheet = workbook.GetValue().Worksheets[i];
			if (worksheet.IsVisible)
			{
				// The paper size from page setup is looked up in PaperSizeTable, and the result's
				// Y and X become the first two PageInfo arguments.
				Point2D size = PaperSizeTable.GetPageSize(worksheet.PageSetup.PaperSize);
				if (worksheet.PageSetup.Orientation == Aspose.Cells.PageOrientationType.Landscape)
				{
					size = new Point2D(size.X, size.Y);
				}
				readOnlyList.AddItem(new PageInfo((int)size.Y, (int)size.X, i + 1));
			}
		}
		return readOnlyList;
	}

	private SpreadsheetInspectionPackage CreateInspectionPackage()
	{
		SpreadsheetInspectionPackage result = null;
		// Returns null when the document is not loaded; otherwise the registry supplies the
		// package for the default format.
		if (GetIsLoaded())
		{
			result = packageRegistry.GetPackage(DocumentFormat4.Default);
		}
		return result;
	}

	private DocumentStatistics CreateDocumentStatistics()
	{
		DocumentStatistics result = null;
		if (GetIsLoaded())
		{
			result = statistics.GetStatistics();
		}
		return result;
	}
}
