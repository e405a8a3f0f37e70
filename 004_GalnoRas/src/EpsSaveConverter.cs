/*
 * Converts documents to EPS one page at a time. CanSaveTo pairs the load formats of the
 * word-processing, presentation, text and CHM handlers with Eps as the target. Saving the whole
 * document throws, so output has to be requested per page.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

internal sealed class EpsSaveConverter : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(WordProcessingConverter.CanLoad.Concat(PresentationFormats2.CanLoad).Concat(TxtLoadConverter.CanLoad).Concat(ChmFileHandler.CanLoad), new FileType[1] { PageDescriptionLanguageFileType.Eps });

	protected override void WriteOutput(IConvertibleDocument obj, Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
	{
		throw new NotSupportedException("Saving complete document to EPS is not supported");
	}

	protected override void WriteOutputPage(IConvertibleDocument doc, Stream outputStream, int pageNumber, CancellationToken token = default(CancellationToken))
	{
		// The document must be a WordDocumentProcessor, or this cast throws InvalidCastException.
		WordDocumentProcessor processor = (WordDocumentProcessor)(object)doc;
		ZenbeMex.Saving.ImageSaveOptions pageOutputSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Eps);
		// The caller's page number is shifted down by one, so page 1 is passed to PageSet as 0.
		pageOutputSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
		processor.brsy().Save(outputStream, pageOutputSaveOptions);
	}
}
