/*
 * Highlights each occurrence of a search term in the text of a presentation's slides by splitting
 * text portions. Highlight resolves the colors and chooses regex or plain-text matching. Both
 * paths walk the slides, their shapes, the auto shapes that have a text frame, and each paragraph.
 * Every portion is cut into formatted clones for the text before a match, the match itself and the
 * rest. The clones then replace the paragraph's portions, and matched clones get the highlight
 * color and, when one is set, a solid text fill.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Options;
using Aspose.Slides;
using IAutoShape = Aspose.Slides.IAutoShape;
using IShape = Aspose.Slides.IShape;
using ISlide = Aspose.Slides.ISlide;

internal static class SearchHighlighter2
{
    #region Private Methods

    internal static void Highlight(Presentation presentation, SearchHighlightOptions highlightOptions)
    {
        if (presentation is null)
            throw new ArgumentNullException(StringTable.Lookup(678695220));

        if (highlightOptions is null)
            throw new ArgumentNullException(StringTable.Lookup(678695169));

        // A fully transparent background option falls back to yellow, so matches are always
        // marked. A fully transparent foreground becomes Color.Empty, which the highlighters read
        // as no change to the text color.
        var highlightBackgroundColor = highlightOptions.BackgroundColor.IsFullyTransparent 
            ? Color.Yellow 
            : ToColor(highlightOptions.BackgroundColor);
        var highlightForegroundColor = ToColor(highlightOptions.ForegroundColor);

        if (highlightOptions.IsSearchTermRegEx)
        {
            // Regex matching ignores case and gives up after three seconds, at which point
            // matching throws RegexMatchTimeoutException.
            var regex = new Regex(highlightOptions.SearchTerm, RegexOptions.IgnoreCase, TimeSpan.FromSeconds(3));
            HighlightMatches(presentation, regex, highlightBackgroundColor, highlightForegroundColor);
        }
        else
        {
            HighlightText(presentation, highlightOptions.SearchTerm, highlightBackgroundColor, highlightForegroundColor,
                StringComparison.InvariantCultureIgnoreCase);
        }
    }

    private static void HighlightText(Presentation presentation, string searchTerm, Color highlightBackgroundColor, 
        Color highlightForegroundColor, StringComparison comparison) {

        // An empty term is found at every index with a zero match length, so without this guard
        // the loop below would never advance.
        if (string.IsNullOrEmpty(searchTerm))
            return;

        foreach (ISlide slide in presentation.Slides)
        {
            foreach (IShape shape in slide.Shapes)
            {
                // Only auto shapes that have a text frame are visited; all other shapes are left
                // as they are.
                if (shape is IAutoShape autoShape && autoShape.TextFrame != null)
                {
                    foreach (var paragraph in autoShape.TextFrame.Paragraphs)
                    {
                        // New portions are gathered here and swapped in after the loop, so
                        // paragraph.Portions is not changed while it is being enumerated.
                        var replacementPortions = new System.Collections.Generic.List<IPortion>();

                        foreach (IPortion portion in paragraph.Portions)
                        {
                            string str = portion.Text;
                            // Empty portions are copied unchanged so their formatting stays in
                            // place.
                            if (string.IsNullOrEmpty(str))
                            {
                                replacementPortions.Add(PortionFormatCopier.ClonePortion(portion));
                                continue;
                            }

                            int searchStartIndex = 0;

                            // Worked example: text "abcabc" with term "BC" gives a, bc
                            // (highlighted), a, bc (highlighted). After the second match the index
                            // is 6, equal to the length, so the loop ends without a remainder.
                            while (searchStartIndex < str.Length)
                            {
                                int foundIndex = str.IndexOf(searchTerm, searchStartIndex, comparison);

                                if (foundIndex < 0)
                                {
                                    if (searchStartIndex < str.Length)
                                    {
                                        string remainingStr = str.Substring(searchStartIndex);
                                        var remainingPortion = PortionFormatCopier.ClonePortion(portion);
                                        remainingPortion.Text = remainingStr;
                                        replacementPortions.Add(remainingPortion);
                                    }

                                    break;
                                }

                                int unmatchedLength = foundIndex - searchStartIndex;
                                if (unmatchedLength > 0)
                                {
                                    string unmatchedStr = str.Substring(searchStartIndex, unmatchedLength);
                                    var unmatchedPortion = PortionFormatCopier.ClonePortion(portion);
                                    unmatchedPortion.Text = unmatchedStr;
                                    replacementPortions.Add(unmatchedPortion);
                                }

                                var newPortion = PortionFormatCopier.ClonePortion(portion);
                                // The matched length is measured rather than taken from the term,
                                // because a culture-aware ignore-case comparison can match text of
                                // a different length.
                                int matchLength = MatchLength(str, foundIndex, searchTerm, comparison);
                                string matchedStr = str.Substring(foundIndex, matchLength);
                                newPortion.Text = matchedStr;
                                // HighlightColor marks the background behind the text, while the
                                // fill set below colors the characters themselves.
                                newPortion.PortionFormat.HighlightColor.Color = highlightBackgroundColor;

                                // Color.Empty means no foreground was requested, so the text fill
                                // stays as cloned.
                                if (highlightForegroundColor != Color.Empty)
                                {
                                    newPortion.PortionFormat.FillFormat.FillType = FillType.Solid;
                                    newPortion.PortionFormat.FillFormat.SolidFillColor.Color =
                                        highlightForegroundColor;
                                }

                                replacementPortions.Add(newPortion);

                                // Moving past the whole match keeps matches from overlapping.
                                searchStartIndex = foundIndex + matchLength;
                            }
                        }

                        // Every paragraph that had portions is rebuilt from clones, even when
                        // nothing matched.
                        if (replacementPortions.Count > 0)
                        {
                            paragraph.Portions.Clear();
                            foreach (var portion in replacementPortions)
                            {
                                paragraph.Portions.Add(portion);
                            }

                            replacementPortions.Clear();
                        }
                    }
                }
            }
        }
    }

    private static void HighlightMatches(
        Presentation presentation, 
        Regex regex, 
        Color highlightBackgroundColor, 
        Color highlightForegroundColor) {

        if (regex is null)
            return;

        foreach (ISlide slide in presentation.Slides)
        {
            foreach (IShape shape in slide.Shapes)
            {
                if (shape is IAutoShape autoShape && autoShape.TextFrame != null &&
                    autoShape.TextFrame.Paragraphs != null)
                {
                    foreach (var paragraph in autoShape.TextFrame.Paragraphs)
                    {
                        var replacementPortions = new System.Collections.Generic.List<IPortion>();

                        foreach (IPortion portion in paragraph.Portions)
                        {
                            string str = portion.Text;
                            if (string.IsNullOrEmpty(str))
                            {
                                replacementPortions.Add(PortionFormatCopier.ClonePortion(portion));
                                continue;
                            }

                            // Matches come back in order and do not overlap, so searchStartIndex
                            // never passes the next match's index.
                            var matches = regex.Matches(str);
                            if (matches.Count == 0)
                            {
                                // With no match, the portion is still replaced by a clone carrying
                                // the same text.
                                var unchangedPortion = PortionFormatCopier.ClonePortion(portion);
                                unchangedPortion.Text = str;
                                replacementPortions.Add(unchangedPortion);
                            }
                            else
                            {
                                int searchStartIndex = 0;

                                foreach (Match match in matches)
                                {
                                    if (match.Success)
                                    {
                                        int unmatchedLength = match.Index - searchStartIndex;
                                        if (unmatchedLength > 0)
                                        {
                                            string unmatchedStr = str.Substring(searchStartIndex, unmatchedLength);
                                            var unmatchedPortion = PortionFormatCopier.ClonePortion(portion);
                                            unmatchedPortion.Text = unmatchedStr;
                                            replacementPortions.Add(unmatchedPortion);
                                        }

                                        var newPortion = PortionFormatCopier.ClonePortion(portion);
                                        string matchedStr = str.Substring(match.Index, match.Length);
                                        newPortion.Text = matchedStr;
                                        newPortion.PortionFormat.HighlightColor.Color =
                                            highlightBackgroundColor;
                                        if (highlightForegroundColor != Color.Empty)
                                        {
                                            newPortion.PortionFormat.FillFormat.FillType = FillType.Solid;
                                            newPortion.PortionFormat.FillFormat.SolidFillColor.Color =
                                                highlightForegroundColor;
                                        }

                                        replacementPortions.Add(newPortion);

                                        searchStartIndex = match.Index + match.Length;
                                    }
                                }

                                // Text after the last match becomes a final clone without
                                // highlighting.
                                if (searchStartIndex < str.Length)
                                {
                                    string remainingStr = str.Substring(searchStartIndex);
                                    var remainingPortion = PortionFormatCopier.ClonePortion(portion);
                                    remainingPortion.Text = remainingStr;
                                    replacementPortions.Add(remainingPortion);
                                }
                            }
                        }

                        if (replacementPortions.Count > 0)
                        {
                            paragraph.Portions.Clear();
                            foreach (var portion in replacementPortions)
                            {
                                paragraph.Portions.Add(portion);
                            }
                            replacementPortions.Clear();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the shortest length from index whose substring equals the term under the comparison.
    /// Example: in "xABCy" at index 1 with term "abc", lengths 1 and 2 fail and 3 matches. If no
    /// length matches, the term length is used, capped at the characters left.
    /// </summary>
    private static int MatchLength(string str, int index, string searchTerm, StringComparison comparison)
    {
        for (int length = 1; index + length <= str.Length; length++)
        {
            if (string.Equals(str.Substring(index, length), searchTerm, comparison))
                return length;
        }

        return Math.Min(searchTerm.Length, str.Length - index);
    }

    /// <summary>
    /// Full transparency maps to Color.Empty rather than to a transparent ARGB color, because Empty
    /// is the value the highlighters check before skipping the text fill.
    /// </summary>
    private static Color ToColor(Argb32Color color)
    {
        if (color.IsFullyTransparent)
            return Color.Empty;

        return Color.FromArgb(color.A, color.R, color.G, color.B);
    }
    #endregion
}
