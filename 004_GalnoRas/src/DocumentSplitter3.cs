/*
 * Splits a text document into several output documents, either one per chosen line or one per run
 * of lines between computed split points. Load checks the input, reads the whole stream as lines,
 * groups them into parts, then writes each part line by line into a fresh document and saves it in
 * the requested format. Each saved stream is wrapped with its format and added to the returned
 * container. Without a license, only the first three parts are produced.
 */
using System;
using GalnoRas.Merger.Exceptions;
using System.IO;
using System.Text;
using System.Collections.Generic;
using GalnoRas.Merger;

/// <summary>
/// Text split handler.
/// </summary>
internal sealed class DocumentSplitter3 : DocumentStreamHelper, IImageLoader
{

	/// <summary>
	/// Performs text split.
	/// </summary>
	public EntryCollectionHolder Load(Stream documentStream, HandlerBase options)
	{
		// Must run before the cast below, because it is what guarantees the options really are
		// TextOptions2.
		VerifyInput(documentStream, options);
		TextOptions2 textSplitOptions = options as TextOptions2;

		// Split Document into parts
		List<String[]> parts;
		// The line numbers are checked against the loaded lines before any splitting, so an
		// out-of-range number fails early.
		string[] lines = LoadDocument(documentStream, textSplitOptions.GetEncoding());
		VerifyLines(textSplitOptions.GetRanges(), lines);
		List<string> documentLines = new List<string>(lines);

		parts = new List<String[]>();
		switch (textSplitOptions.GetInterval())
		{
			// Lines mode: each requested line number gives a part holding that single line.
			case SpacingMode.Lines:
				foreach (var line in GetTextFromLines(documentLines, textSplitOptions.GetRanges()))
				{
					parts.Add(new [] { line });
				}
				break;
			// Interval mode: the range values go to the page splitter, and each span between split
			// points becomes one part.
			case SpacingMode.Interval:
				parts.AddRange(GetDocumentText(documentLines, textSplitOptions.GetRanges()));
				break;
			// Any other mode is rejected here.
			default:
				throw new NotImplementedException(string.Format("There is no implemented Split functionality for the following mode: {0}", textSplitOptions.GetInterval().ToString()));
		}

		// Fill the split results
		EntryCollectionHolder splitResultsContainer = new EntryCollectionHolder();
		foreach (var part in parts)
		{
			// The count is checked before each part, so an unlicensed run saves parts one to three
			// and skips the rest.
			if (splitResultsContainer.GetEntries().Count < 3 || License.IsLicensed)
			{
				using (var temporaryDocumentStream = new DocumentHolder3(true))
				{
					ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(temporaryDocumentStream.arfk);

					foreach (string line in part)
					{
						builder.Writeln(line);
					}

					// The document is saved while its holder is still open, inside the using
					// block.
					SaveSplitDocument(temporaryDocumentStream.arfk, textSplitOptions.GetPayload(), textSplitOptions.GetEncoding(), splitResultsContainer);
				}
			}
		}
		return splitResultsContainer;
	}

	/// <summary>
	/// Verifies input.
	/// </summary>
	/// <param name="documentStream">Document stream.</param>
	/// <param name="options">Options.</param>
	private void VerifyInput(Stream documentStream, HandlerBase options)
	{
		if (documentStream == null)
		{
			throw new ArgumentNullException("documentStream");
		}

		// Reading Length needs a seekable stream; an empty stream is rejected before anything is
		// read.
		if (documentStream.Length <= 0)
		{
			throw new ArgumentException("documentStream length is zero");
		}

		if (options == null)
		{
			throw new ArgumentNullException("options");
		}

		if (!(options is TextOptions2))
		{
			throw new GalnoRasMergerException(string.Format("Invalid input parameter type: {0}. It should be TextSplitOptions.", options.GetType()));
		}

		// Runs only after the type check, so it always receives TextOptions2.
		OptionsValidator.ValidateOptions(options);
	}

	/// <summary>
	/// Verifies lines.
	/// </summary>
	/// <param name="lineNumbers">Line Numbers.</param>
	/// <param name="lines">Lines.</param>
	private void VerifyLines(int[] lineNumbers, string[] lines)
	{
		if (lines == null)
		{
			throw new GalnoRasMergerException(String.Format("There is no lines for the input document."));
		}
		bool validLineNumbers = true;
		for (int l = 0; l < lineNumbers.Length; l++)
		{
			// Line numbers are 1-based, so a value equal to the line count is allowed. With 5
			// lines, 5 passes and 6 fails.
			if (lineNumbers[l] > lines.Length)
			{
				validLineNumbers = false;
				break;
			}
		}
		if (!validLineNumbers)
		{
			throw new GalnoRasMergerException(String.Format("Line number should be equal or less than lines count {0}.", lines.Length));
		}
	}

	/// <summary>
	/// Loads the document.
	/// </summary>
	private string[] LoadDocument(Stream documentStream, Encoding encoding)
	{
		string[] lines;
		using (StreamReader streamReader = new StreamReader(documentStream, encoding))
		{
			// Splits only on the exact Environment.NewLine sequence. StringSplitOptions.None keeps
			// empty lines, so line numbers still match the file.
			lines = streamReader.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
		}
		return lines;
	}

	/// <summary>
	/// Gets the text from lines.
	/// </summary>
	/// <param name="lines">Document lines.</param>
	/// <param name="lineNumbers">Line numbers.</param>
	/// <returns>Array of text from selected lines</returns>
	private string[] GetTextFromLines(List<string> lines, int[] lineNumbers)
	{
		List<string> answer = new List<string>();
		for (int l = 0; l < lineNumbers.Length; l++) {
            int start = lineNumbers[l] - 1;
            string line = lines.GetRange(start, 1)[0];
			answer.Add(line);
		}

		return answer.ToArray();
	}

	/// <summary>
	/// Gets the document text.
	/// </summary>
	/// <param name="lines">Lines.</param>
	/// <param name="linesOnPage">Lines count on page.</param>
	private List<string[]> GetDocumentText(List<string> lines, int[] linesOnPage)
	{
		List<string[]> pages = new List<string[]>();
		// [0, 100, 200, 300], [100, 100, 100]
		int[] pageIndex = PageSplitter.BuildInclusiveSplitPoints(linesOnPage, lines.Count);
		for (int page = 1; page < pageIndex.Length; page++)
		{
			int firstLine = pageIndex[page - 1];
            int rangeCount = pageIndex[page] - pageIndex[page-1];
			string[] lineOfPage = lines.GetRange(firstLine, rangeCount).ToArray();
			pages.Add(lineOfPage);
		}

		return pages;
	}
	/// <summary>
	/// Saves the split document.
	/// </summary>
	/// <param name="document">Document.</param>
	/// <param name="format">Document format.</param>
	/// <param name="encoding">Encoding.</param>
	/// <param name="documents">Split results.</param>
	private void SaveSplitDocument(ZenbeMex.Document document, DocumentFormat format, Encoding encoding, EntryCollectionHolder documents)
	{
		Stream documentStream = ToStreamWithEncoding(format, encoding, document);
		// Unlicensed output is also passed through ConvertStream before it is stored.
		if (!License.IsLicensed)
		{
			documentStream = ConvertStream(documentStream, format, null);
		}
        StreamUtilities2.ResetPosition(documentStream);

		StreamContext result = new StreamContext(documentStream, format);
		// Entries are appended in part order, and Load's three-part limit counts these entries.
		documents.GetEntries().Add(result);
	}
}
