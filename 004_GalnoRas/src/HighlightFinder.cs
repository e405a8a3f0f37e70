/*
 * Extracts a snippet of text next to a position, either forward from it or backward up to it.
 * GetHighlight validates the arguments and picks the direction. Each direction caps the span by
 * MaxLength and by the nearest Environment.NewLine on that side, then can trim it to whole words
 * through TextSpan.FindWordSpans.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal static class HighlightFinder {
    public static HighlightItem GetHighlight(string text, int position, bool isDirect, HighlightOptions options) {
        if (string.IsNullOrEmpty(text)) {
            throw new ArgumentException("text");
        }
        if (position < 0 || position > text.Length) {
            throw new ArgumentOutOfRangeException("position");
        }
        // A backward highlight at 0 or a forward one at the end would have no characters to take,
        // so both are rejected.
        if (position == 0 && !isDirect || position == text.Length && isDirect) {
            throw new ArgumentOutOfRangeException("position");
        }
        if (options == null) {
            throw new ArgumentNullException("options");
        }
        if (!isDirect) {
            return GetBackwardHighlight(text, position, options);
        }
        return GetForwardHighlight(text, position, options);
    }

    private static HighlightItem GetForwardHighlight(string text, int position, HighlightOptions options) {
        // Without MaxLength the limit is the rest of the text, and the next newline lowers it. For
        // example, text "ab" + NewLine + "cd" from position 0 is capped at 2 and yields "ab".
        int maxLength = options.MaxLength.HasValue ? options.MaxLength.Value : text.Length - position;
        int lineEnd = text.IndexOf(Environment.NewLine, position);
        if (lineEnd >= 0) {
            maxLength = Math.Min(maxLength, lineEnd - position);
        }
        int length = Math.Min(text.Length - position, maxLength);
        if (!options.WordCount.HasValue) {
            return new HighlightItem(position, text.Substring(position, length));
        }
        if (options.WordCount == 0) {
            return new HighlightItem(position, string.Empty);
        }
        IList<TextSpan> words = TextSpan.FindWordSpans(text, position, length);
        if (words.Count == 0) {
            return new HighlightItem(position, string.Empty);
        }
        // Keeps up to WordCount words and ends the snippet at the end of the last one, which drops
        // any text after that word.
        int lastIndex = Math.Min(words.Count, options.WordCount.Value) - 1;
        return new HighlightItem(position, text.Substring(position, words[lastIndex].End() - position));
    }

    private static HighlightItem GetBackwardHighlight(string text, int position, HighlightOptions options) {
        int maxLength = options.MaxLength.HasValue ? options.MaxLength.Value : position;
        int lineStart = text.LastIndexOf(Environment.NewLine, position);
        if (lineStart >= 0) {
            // This is the distance from the end of the preceding newline to position. With a
            // two-character NewLine, text "ab" + NewLine + "cd" and position 5 give 5 - 2 - 2 = 1,
            // so the result is "c" at index 4.
            maxLength = Math.Min(maxLength, position - lineStart - Environment.NewLine.Length);
        }
        int length = Math.Min(position, maxLength);
        int start = Math.Max(0, position - length);
        if (!options.WordCount.HasValue) {
            return new HighlightItem(start, text.Substring(start, length));
        }
        if (options.WordCount == 0) {
            // Empty results report position as their index, not start.
            return new HighlightItem(position, string.Empty);
        }
        IList<TextSpan> words = TextSpan.FindWordSpans(text, start, length);
        if (words.Count == 0) {
            return new HighlightItem(position, string.Empty);
        }
        // Keeps the last WordCount words, and the snippet runs from the first kept word up to
        // position.
        int firstIndex = words.Count - Math.Min(words.Count, options.WordCount.Value);
        int wordStart = words[firstIndex].Start();
        return new HighlightItem(wordStart, text.Substring(wordStart, position - wordStart));
    }
}
