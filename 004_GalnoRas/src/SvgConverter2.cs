/*
 * Converts a loaded diagram to SVG one page at a time, and saving the whole document throws
 * NotSupportedException. CanSaveTo pairs each type in FormatCatalog4.CanLoad with the SVG file
 * type.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
internal sealed partial class SvgConverter2 : ConversionJob {
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, new FileType[] { PageDescriptionLanguageFileType.Svg });
	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken)) {
		throw new NotSupportedException("Saving complete multi page document to svg is not supported. Please save by page.");
	}
	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken)) {
		// The document must be a DiagramDocumentInfoLoader, or the cast throws
		// InvalidCastException. pageNumber is 1-based and becomes a 0-based master page index, so
		// page 1 reads index 0.
		var loader = (DiagramDocumentInfoLoader)document;
		var diagram = loader.GetDiagram();
		var page = DiagramMasterConverter.ExtractMasterPage(diagram, pageNumber - 1);
		var saveOptions = CreateSaveOptions(page);
		page.Save(output, saveOptions);
	}
}
