/*
 * Saves the workbook held by a WorkbookProcessor as XPS with options from ccmn, either whole or as
 * a single page, for every spreadsheet file type.
 */
using System.IO;
using System.Threading;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Conversion.FileTypes;

sealed partial class XpsConverter2 : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
		FileType.GetAll<SpreadsheetFileType>(),
		new FileType[] { PageDescriptionLanguageFileType.Xps });

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
	{
		var r = (WorkbookProcessor)document;

		var r3 = ccmn(r.brsy());

		r.brsy().Save(output, r3);
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
	{
		var r = (WorkbookProcessor)document;

		var r3 = ccmn(r.brsy());

		// Page numbers are one-based and PageIndex is zero-based, so page 3 saves index 2 alone.
		r3.PageIndex = pageNumber - 1;
		r3.PageCount = 1;

		r.brsy().Save(output, r3);
	}
}
