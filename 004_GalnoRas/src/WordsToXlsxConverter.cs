/*
 * Converts word-processing, CHM and presentation inputs to XLSX. It saves either the whole
 * document with XlsxSectionMode.MultipleWorksheets or one page at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed class WordsToXlsxConverter : ConversionJob
{
	/// <summary>
	/// Pairs every type in the three CanLoad lists with Xlsx as the target.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(WordProcessingConverter.CanLoad.Concat(ChmFileHandler.CanLoad).Concat(PresentationFormats2.CanLoad), new FileType[1] { SpreadsheetFileType.Xlsx });

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		((WordDocumentProcessor)document).brsy().Save(output, new XlsxSaveOptions
		{
			SectionMode = XlsxSectionMode.MultipleWorksheets
		});
	}

	/// <summary>
	/// pageNumber is 1-based, so page 1 extracts one page starting at index 0.
	/// </summary>
	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		((WordDocumentProcessor)document).brsy().ExtractPages(pageNumber - 1, 1).Save(output, new XlsxSaveOptions());
	}
}
