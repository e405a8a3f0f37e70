/*
 * Opens a Document from a file path or a stream, with either a fresh LoadOptions or options
 * supplied by the caller. The two option-taking loaders first hand the options to
 * ReportLoadOptions and then construct the Document. If the library reports an incorrect password,
 * the loader logs it through the settings object and throws this program's
 * InvalidPasswordException in its place.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Exceptions;
using System.IO;

internal static class DocumentLoader5
{
	private static readonly object reportSink;

	public static Document LoadDocument(string fileName, WatermarkerSettings settings)
	{
		return LoadDocumentWithOptions(fileName, new LoadOptions(), settings);
	}

	public static Document LoadDocumentWithOptions(string fileName, LoadOptions opt, WatermarkerSettings options)
	{
		ReportLoadOptions(opt, true, null);
		try
		{
			return new Document(fileName, opt);
		}
		catch (IncorrectPasswordException ex)
		{
			// The original message goes only to the log. The new exception is built with no
			// message and no inner exception.
			InvalidPasswordException invalidPassword = new InvalidPasswordException();
			options.LogError(invalidPassword, ex.Message, new object[0]);
			throw invalidPassword;
		}
	}

	public static Document LoadDocumentFromStream(Stream stream, WatermarkerSettings settings)
	{
		return LoadDocumentFromStreamWithOptions(stream, new LoadOptions(), settings);
	}

	public static Document LoadDocumentFromStreamWithOptions(Stream stream, LoadOptions opt, WatermarkerSettings options)
	{
		try
		{
			ReportLoadOptions(opt, true, null);
			return new Document(stream, opt);
		}
		catch (IncorrectPasswordException ex)
		{
			InvalidPasswordException invalidPassword = new InvalidPasswordException();
			options.LogError(invalidPassword, ex.Message, new object[0]);
			throw invalidPassword;
		}
	}

	internal static void ReportDocument(Document document, bool forward, string tag)
	{
		// The document, the flag and the tag are bundled into one array, with the tag passed
		// through XorEncodeWithKey with 75. The array is handed to reportSink.Equals, and the
		// boolean result is discarded.
		object[] args = new object[3] { document, forward, ReflectionHelper.XorEncodeWithKey(tag, 75) };
		reportSink.Equals(args);
	}

	internal static void ReportLoadOptions(LoadOptions options, bool forward, string tag)
	{
		// Same bundling as ReportDocument, but with the load options as the first element.
		object[] args = new object[3] { options, forward, ReflectionHelper.XorEncodeWithKey(tag, 75) };
		reportSink.Equals(args);
	}
}
