/*
 * Declares conversions from every type in FileTypeCatalog.CanLoad to PDF. Page-by-page output is
 * refused: any call to write a single page throws NotSupportedException.
 */
using System;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;
internal sealed class EmailToPdfPageConverter : ConversionJob {
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(FileTypeCatalog.CanLoad, new FileType[] { PdfFileType.Pdf });
	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageIndex, CancellationToken cancellationToken=default(CancellationToken)) {
		throw new NotSupportedException("Saving email to Pdf by page is not supported");
	}
}
