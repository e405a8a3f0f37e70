/*
 * Converts spreadsheet file types to SVG. CanSaveTo pairs every SpreadsheetFileType with the Svg
 * type. WriteOutput handles only documents of one page or fewer and renders page 1, and
 * WriteOutputPage draws the matching worksheet with Aspose.Cells SheetRender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class SvgSaveHandler : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileType.GetAll<SpreadsheetFileType>(), new FileType[] { PageDescriptionLanguageFileType.Svg });

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		// More than one page throws NotSupportedException. Zero or one page goes on to render page
		// 1.
		if (document.PageCount() > 1)
		{
			throw new NotSupportedException("Saving complete document to SVG is not supported");
		}
		WriteOutputPage(document, output, 1, cancellationToken);
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		// Page numbers are 1-based and Worksheets is 0-based, so page 1 maps to worksheet 0. Only
		// the sheet's first rendered image, index 0, is written to the output.
		ImageOrPrintOptions printOptions = azcf(((WorkbookProcessor)document).brsy());
		Worksheet sheet = ((WorkbookProcessor)document).brsy().Worksheets[pageNumber - 1];
		new SheetRender(sheet, printOptions).ToImage(0, output);
	}
}
