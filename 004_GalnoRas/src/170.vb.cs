/*
 * Decides whether a stream is a PDF: a positive DetectPdf yields PDF info with the stream length
 * and IsPdfFile's answer, otherwise the shared unknown info; a null stream throws.
 */
using System;
using System.IO;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal sealed class PdfFileInfoDetector : FileTypeDetector7
{
	public override FileInfo Detect(Stream document, LoadOptions loadOptions)
	{
		if (document == null)
		{
			throw new ArgumentNullException("document");
		}
		try
		{
			return PdfLoader.DetectPdf(document, loadOptions)
				? new FileInfo(FileType.PDF, document.Length, PdfLoader.IsPdfFile(document))
				: FileTypeDetector7.UnknownFileInfo;
		}
		catch (InvalidPasswordException)
		{
			// A password failure still marks the stream as PDF, with the third argument set to
			// true.
			return new FileInfo(FileType.PDF, document.Length, true);
		}
	}
}
