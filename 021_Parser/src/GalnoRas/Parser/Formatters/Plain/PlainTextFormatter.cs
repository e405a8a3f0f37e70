/*
 * Renders a chain of text items, linked through NextItem, as plain text, either unchanged or
 * word-wrapped to a maximum width. FormatText picks the path from MaxWidth: null joins every item
 * as is, zero gives an empty string, and any other value wraps. When wrapping, one running line
 * length is carried across all items, so consecutive items can share a line. Each item is turned
 * into text by TextItemToString, split into lines, and each line is cut into chunks that end at
 * the last break character fitting in the remaining width. Unless the part is inline, both paths
 * end with two line breaks.
 */
using System;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTextFormatter: plain text formatter.
    /// </summary>
    public sealed class PlainTextFormatter : TextFormatter
    {
        /// <summary>
        /// Characters at which a wrapped line may be broken; the break character stays at the end
        /// of the chunk that precedes the break.
        /// </summary>
        readonly char[] whiteSpaces = new char[] { Char.MinValue, '\t', '\n', '\v', '\f', '\r', ' ', '\x0085', '\x00A0' };

        /// <summary>
        /// Format document part.
        /// </summary>
        /// <param name="item">Item for format.</param>
        /// <param name="documentPartOptions">Content format.</param>
        /// <returns>Formatted text.</returns>
        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            if (documentPartOptions.MaxWidth == null)
            {
                return FormatTextWithoutMaxWidth(item, documentPartOptions);
            }
            else if (documentPartOptions.MaxWidth == 0 && documentPartOptions.MaxWidth != null)
            {
                return String.Empty;
            }
            else
            {
                return FormatTextWithMaxWidth(item, documentPartOptions);
            }
        }

        /// <summary>
        /// No wrapping at all: item texts are joined as they are, including any newlines they
        /// contain.
        /// </summary>
        private static string FormatTextWithoutMaxWidth(TextItem item, DocumentPartOptions documentPartOptions)
        {
            TextItem currentItem = item;
            StringBuilder sb = new StringBuilder();
            while (currentItem != null)
            {
                sb.Append(TextItemToString(currentItem));
                currentItem = currentItem.NextItem;
            }
            if (!documentPartOptions.IsInline)
            {
                sb.AppendLine();
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Strips only ' ' characters, so a trailing tab or other break character is kept before a
        /// wrap.
        /// </summary>
        private static void RemoveTrailingWhiteSpace(StringBuilder builder)
        {
            while (builder.Length > 0 && builder[builder.Length - 1] == ' ')
                builder.Remove(builder.Length - 1, 1);
        }

        /// <summary>
        /// With no separator it takes exactly readCount characters, cutting a word that is too
        /// long; otherwise it takes text up to and including the separator. Either way readIndex
        /// moves past what was taken.
        /// </summary>
        private static string GetLine(string line, int separatorIndex, int readCount, ref int readIndex)
        {
            string curLine;
            if (separatorIndex < 0)
            {
                curLine = line.Substring(readIndex, readCount);
                readIndex += readCount;
            }
            else
            {
                curLine = line.Substring(readIndex, separatorIndex - readIndex + 1);
                readIndex = separatorIndex + 1;
            }

            return curLine;
        }

        private static string TextItemToString(TextItem item)
        {
            if (item == null)
            {
                return null;
            }
            else if (item.IsHyperlink)
            {
                // A trailing newline is moved after the bracketed link: Text "Docs\n" with
                // Hyperlink "x" gives "Docs [x]\n". Empty text yields the link alone.
                bool endsWithNewLine = item.Text != null && item.Text.EndsWith("\n", StringComparison.Ordinal);
                return String.IsNullOrEmpty(item.Text)
                    ? item.Hyperlink
                    : String.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "{0} [{1}]{2}",
                        endsWithNewLine ? item.Text.Substring(0, item.Text.Length - 1) : item.Text,
                        item.Hyperlink,
                        endsWithNewLine ? "\n" : String.Empty);
            }
            else
            {
                return item.Text;
            }
        }

        private string FormatTextWithMaxWidth(TextItem item, DocumentPartOptions documentPartOptions)
        {
            TextItem currentItem = item;
            StringBuilder sb = new StringBuilder();
            // Line length is shared by all items, so an item continues on the line the previous
            // item left unfinished.
            int currentLenght = 0;
            int maxWidth = (int) documentPartOptions.MaxWidth;

            while (currentItem != null)
            {
                this.AppendTextItem(currentItem, sb, maxWidth, ref currentLenght);
                currentItem = currentItem.NextItem;
            }
            RemoveTrailingWhiteSpace(sb);

            if (!documentPartOptions.IsInline)
            {
                sb.AppendLine();
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the last index that may end the next chunk, or -1 when no break character lies
        /// in the window from startIndex to startIndex + readCount - 1.
        /// </summary>
        private int IndexOfAnyChar(string line, int startIndex, int readCount)
        {
            if (readCount == 0)
            {
                // no space for letters
                return -1;
            }
            // The rest of the line fits, so the chunk can end at its last character even without a
            // break character.
            if (readCount == line.Length - startIndex)
            {
                // the whole data fits
                return readCount + startIndex - 1;
            }
            return line.LastIndexOfAny(this.whiteSpaces, startIndex + readCount - 1, readCount);
        }

        /// <summary>
        /// append TextItem content to StringBuilder.
        /// </summary>
        /// <param name="item">Text item for append.</param>
        /// <param name="sb">StringBuilder.</param>
        /// <param name="maxWidth">Max width for StringBuilder.</param>
        /// <param name="currentLength">Current length for StringBuilder, updated after append.</param>
        private void AppendTextItem(TextItem item, StringBuilder sb, int maxWidth, ref int currentLength)
        {
            string lineStr;
            bool first = true;

            // StringReader.ReadLine drops line terminators, so newlines are rebuilt from lineStr
            // boundaries and, at the end, from the text's last character.
            string text = TextItemToString(item) ?? String.Empty;
            using (StringReader reader = new StringReader(text))
            {
                lineStr = reader.ReadLine();
                while (lineStr != null)
                {
                    bool lineRead = true;

                    int curLineReadIndex = 0;
                    int curLineCount = 0;
                    int curLineSeparatorIndex = -1;
                    // An empty line becomes a blank line; an unfinished current line is closed
                    // first so the blank line stands on its own.
                    if (lineStr.Length == 0)
                    {
                        RemoveTrailingWhiteSpace(sb);
                        if (!first && currentLength > 0)
                        {
                            sb.AppendLine();
                        }
                        sb.AppendLine();
                        currentLength = 0;
                        first = false;
                    }
                    while (curLineReadIndex < lineStr.Length)
                    {
                        // Example with maxWidth 10 and line "hello world foo": the window "hello
                        // worl" breaks at the space, giving "hello " (length 6); the next window
                        // "worl" has no break, so the line is ended; the remaining "world foo"
                        // fits and becomes the next line.
                        curLineCount = Math.Min(maxWidth - currentLength, lineStr.Length - curLineReadIndex);
                        curLineSeparatorIndex = this.IndexOfAnyChar(lineStr, curLineReadIndex, curLineCount);

                        // Breaks before a new source line that follows other text, or when no
                        // break character fits in what is left. With currentLength reset to 0, the
                        // next pass retries with the full width.
                        if (currentLength > 0
                            && ((lineRead && !first) || (curLineSeparatorIndex < 0)))
                        {
                            RemoveTrailingWhiteSpace(sb);
                            sb.AppendLine();
                            currentLength = 0;
                        }
                        else
                        {
                            string curLine = GetLine(lineStr, curLineSeparatorIndex, curLineCount, ref curLineReadIndex);
                            // Chunks that continue a wrapped source line lose leading white space;
                            // the first chunk of each source line keeps its indentation.
                            curLine = lineRead ? curLine : curLine.TrimStart(new char[] { });
                            currentLength += curLine.Length;
                            sb.Append(curLine);
                            lineRead = false;
                        }
                        first = false;
                    }
                    lineStr = reader.ReadLine();
                }
                // Restores the terminator that ReadLine removed from the end of the text, so the
                // next item starts on a new line.
                if (currentLength > 0
                    && (text.EndsWith("\n", StringComparison.Ordinal) || text.EndsWith("\r", StringComparison.Ordinal)))
                {
                    RemoveTrailingWhiteSpace(sb);
                    sb.AppendLine();
                    currentLength = 0;
                }
            }
        }
    }
}
