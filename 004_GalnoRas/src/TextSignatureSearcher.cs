/*
 * Adds text signatures found in the shapes of a spreadsheet workbook to a search result. Each
 * worksheet counts as a page, numbered from 1. A sheet is searched only with the text search
 * options that list its page number. Each shape yields at most one signature, taken from the first
 * option whose text matches.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class TextSignatureSearcher : TypeCache<TextSignatureSearcher>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		// The result comes back unchanged unless the walker is a SearchContext and its document
		// wraps a Workbook.
		if (!(walker is SearchContext context))
		{
			return result;
		}
		if (!(context.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is Workbook workbook))
		{
			return result;
		}
		Dictionary<TextSearchOptions, List<int>> dictionary = new Dictionary<TextSearchOptions, List<int>>();
		foreach (SearchOptions options in walker.GetTarget().afaa())
		{
			if (options is TextSearchOptions textSearchOptions)
			{
				List<int> pages = textSearchOptions.GetPageNumbers(workbook.Worksheets.Count);
				// Options that give an empty page list are dropped, so they are never tested
				// against any sheet.
				if (pages?.Count != 0)
				{
					dictionary.Add(textSearchOptions, pages);
				}
			}
		}
		List<TextSignature> signatures = new List<TextSignature>();
		for (int i = 1; i <= workbook.Worksheets.Count; i++)
		{
			List<TextSearchOptions> pageOptions = new List<TextSearchOptions>();
			foreach (KeyValuePair<TextSearchOptions, List<int>> entry in dictionary)
			{
				if (entry.Value.Contains(i))
				{
					pageOptions.Add(entry.Key);
				}
			}
			if (pageOptions.Count < 1)
			{
				continue;
			}
			foreach (Shape shape in workbook.Worksheets[i - 1].Shapes)
			{
				foreach (TextSearchOptions textOptions in pageOptions)
				{
					bool flag = textOptions.MatchesSignatureImplementation(TextSignatureImplementation.Native);
					if (shape != null && flag && BarcodeVerifier2.MatchSearchText(shape.Text, textOptions, textOptions.MatchType, null))
					{
						TextSignature signature = CreateSignature(shape, textOptions, i);
						signatures.Add(signature);
						// Stopping at the first matching option keeps a shape from producing
						// duplicate signatures under several options.
						break;
					}
				}
			}
			// Cancellation is checked only after a whole sheet is done. Signatures found before
			// cancelling are still added to the result.
			if (context.GetIsCanceled())
			{
				break;
			}
		}
		foreach (TextSignature signature in signatures)
		{
			result.AddSignature(signature);
		}
		context.LogSearchType(SignatureType.Text);
		return result;
	}

	/// <summary>
	/// The bounds come from the shape's corner offsets and size. Its upper-left row and column
	/// become the signature's sequence and priority.
	/// </summary>
	private TextSignature CreateSignature(Shape shape, TextSearchOptions options, int pageNumber)
	{
		Rectangle bounds = new Rectangle(shape.LeftToCorner, shape.TopToCorner, shape.Width, shape.Height);
		TextSignature textSignature = ImageMatcher.CreateTextSignature(shape.Text, options, TextSignatureImplementation.Native, pageNumber, bounds, shape.Name);
		textSignature.SetSearchOptions(options);
		textSignature.SetSequence(shape.UpperLeftRow);
		textSignature.SetPriority(shape.UpperLeftColumn);
		return textSignature;
	}
}
