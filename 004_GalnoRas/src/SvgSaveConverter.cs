/*
 * Saves a word-processing document as SVG, either the whole document or a single page, using
 * options from agln applied to processor.brsy(). The source must be a WordDocumentProcessor, or
 * the cast throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class SvgSaveConverter : ConversionJob
{
	/// <summary>
	/// Built from the concatenated CanLoad lists of several loaders plus the SVG type, all handed
	/// to PairFileTypes.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(WordProcessingConverter.CanLoad.Concat(ChmFileHandler.CanLoad).Concat(PresentationFormats2.CanLoad).Concat(TxtLoadConverter.CanLoad).Concat(new FileType[] { PageDescriptionLanguageFileType.Svg }));

	protected override void WriteOutput(IConvertibleDocument source, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		WordDocumentProcessor processor = (WordDocumentProcessor)source;
		SvgSaveOptions saveOptions = agln(processor.brsy());
		processor.brsy().Save(output, saveOptions);
	}

	protected override void WriteOutputPage(IConvertibleDocument source, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		WordDocumentProcessor processor = (WordDocumentProcessor)source;
		SvgSaveOptions svgSaveOptions = agln(processor.brsy());
		// pageNumber is taken as one-based, so page 1 is passed as PageSet(0).
		svgSaveOptions.PageSet = new PageSet(pageNumber - 1);
		processor.brsy().Save(output, svgSaveOptions);
	}
}
