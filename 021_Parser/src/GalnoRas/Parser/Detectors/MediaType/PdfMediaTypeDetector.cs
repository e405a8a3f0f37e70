/*
 * Recognises PDF by extension, by media type name, or by content through DraneZo's Document,
 * mapping each load outcome to a result or an exception.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System;
	using System.IO;

	using DraneZo;

	/// <summary>
	/// Loading through DraneZo decides the result. A document that is password-protected is
	/// still PDF.
	/// </summary>
	public sealed class PdfMediaTypeDetector : MediaTypeDetector
	{
		protected override string DetectByContent(Stream stream)
		{
			Document pdfDocument;
			string result;

			try
			{
				// The document exists only to test loading and is disposed at once.
				using (pdfDocument = new Document(stream))
				{
					result = "application/pdf";
				}
			}
			catch (InvalidPasswordException)
			{
				result = "application/pdf";
			}
			catch (InvalidPdfFileFormatException)
			{
				result = default(string);
			}
			catch (PdfException ex)
			{
				// This is the only path that throws, as a GalnoRasParserException carrying only
				// the message, which ends a composite search. Any other exception below gives
				// null.
				throw new GalnoRasParserException(ex.Message);
			}
			catch (Exception)
			{
				result = default(string);
			}

			return result;
		}

		protected override string DetectByExt(string ext)
		{
			switch (ext)
			{
				case ".PDF":
					return "application/pdf";
				default:
					return default(string);
			}
		}

		protected override bool CheckMediaType(string mediaType)
		{
			switch (mediaType)
			{
				case "application/pdf":
					return true;
				default:
					return false;
			}
		}
	}
}
