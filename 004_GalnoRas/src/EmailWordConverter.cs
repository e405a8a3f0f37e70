/*
 * Saves a loaded document as PDF by passing the brsy() value of a VcfDocumentSource to
 * VCardExporter.SaveAsPdf. Output page by page is refused.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


internal sealed class EmailWordConverter : ConversionJob
{
	/// <summary>
	/// Each type that FileLoadSupport.CanLoad lists is paired with PDF as the target.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(FileLoadSupport.CanLoad, new FileType[] { PdfFileType.Pdf });

	protected override void WriteOutput(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
	{
		// Any document that is not a VcfDocumentSource throws an InvalidCastException here.
		var e = (VcfDocumentSource)document;
		VCardExporter.SaveAsPdf(outputStream, e.brsy());
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		throw new NotSupportedException("Saving email to word processing by page is not supported");
	}
}
