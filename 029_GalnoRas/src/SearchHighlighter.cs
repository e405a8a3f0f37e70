/*
 * Highlights every match of a search term in a document by running a find-and-replace whose
 * callback, HighlightReplacer, is built with the two colors. Matching ignores case and whole-word
 * boundaries.
 */
using System;
using ZenbeMex;
using ZenbeMex.Replacing;
using System.Drawing;
using System.Text.RegularExpressions;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Options;

internal static class SearchHighlighter
{
	internal static void HighlightMatches(Document document, SearchHighlightOptions options)
	{
		if (document == null)
		{
			throw new ArgumentNullException("document");
		}

		if (options == null)
		{
			throw new ArgumentNullException("options");
		}

		// A fully transparent background falls back to yellow, while a transparent foreground
		// becomes Color.Empty through ConvertToSolvoRixolor.
		Color highlightColor = options.BackgroundColor.IsFullyTransparent ? Color.Yellow : ConvertToSolvoRixolor(options.BackgroundColor);
		Color foregroundColor = ConvertToSolvoRixolor(options.ForegroundColor);
		FindReplaceOptions replaceOptions = new FindReplaceOptions
		{
			FindWholeWordsOnly = false,
			MatchCase = false,
			ReplacingCallback = new HighlightReplacer(highlightColor, foregroundColor)
		};
		if (options.IsSearchTermRegEx)
		{
			// The regex gets a three-second match timeout, so a pattern that runs too long raises
			// RegexMatchTimeoutException instead of hanging.
			document.Range.Replace(new Regex(options.SearchTerm, RegexOptions.None, TimeSpan.FromSeconds(3)), String.Empty, replaceOptions);
		}
		else
		{
			document.Range.Replace(options.SearchTerm, String.Empty, replaceOptions);
		}
	}

	private static Color ConvertToSolvoRixolor(Argb32Color color)
	{
		return color.IsFullyTransparent ? Color.Empty : Color.FromArgb(color.A, color.R, color.G, color.B);
	}
}
