/*
 * Renders a chain of text items as plain text, optionally wrapped to a maximum width. With no
 * width, the items' texts are joined as they are. With a width, each item is split into source
 * lines and then into segments that end after a space or punctuation mark. A running line length
 * carries across items, so consecutive items flow into the same output line. Hyperlinks print as
 * their text followed by the link, and unless the part is inline the result ends with two line
 * breaks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTextFormatter : TextFormatter
    {
        /// <summary>
        /// Break points: a segment may end right after any of these characters, which stay on the
        /// earlier line.
        /// </summary>
        private readonly char[] WrappingChars = new[] { ' ', '.', ',', ':', ';', '?', '!', '-', '–', '(', ')', '[', ']', };

        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            if (documentPartOptions.MaxWidth == null)
            {
                return FormatWithoutWrapping(item, documentPartOptions);
            }

            // A zero width leaves no room for any character, so nothing is produced.
            if (documentPartOptions.MaxWidth == 0)
            {
                return string.Empty;
            }

            return Wrap(item, documentPartOptions);
        }

        private static string FormatWithoutWrapping(TextItem item, DocumentPartOptions documentPartOptions)
        {
            TextItem current = item;
            StringBuilder result = new StringBuilder();
            while (current != null)
            {
                result.Append(FormatItemText(current));
                current = current.NextItem;
            }

            if (!documentPartOptions.IsInline)
            {
                result.AppendLine();
                result.AppendLine();
            }

            return result.ToString();
        }

        private static void TrimEnd(StringBuilder lineBuilder)
        {
            while (lineBuilder.Length > 0 && lineBuilder[lineBuilder.Length - 1] == ' ')
            {
                lineBuilder.Remove(lineBuilder.Length - 1, 1);
            }
        }

        private static string GetWrappedLineFrom(string line, int carriageWrap, int currentLineLength, ref int lineIndex)
        {
            string result;
            if (carriageWrap < 0)
            {
                result = line.Substring(lineIndex, currentLineLength);
                lineIndex = lineIndex + currentLineLength;
            }
            else
            {
                // Takes the text up to and including the break character. With no break point it
                // cuts exactly currentLineLength characters, which WrapItem only asks for on an
                // empty line.
                result = line.Substring(lineIndex, carriageWrap - lineIndex + 1);
                lineIndex = carriageWrap + 1;
            }

            return result;
        }

        private static string FormatItemText(TextItem item)
        {
            if (item == null)
            {
                return null;
            }

            if (!item.IsHyperlink)
            {
                return item.Text;
            }

            // A trailing line-wrapping mark is moved after the hyperlink; GetText drops the text's
            // last character to make room for it. With empty text, only the link is written.
            bool removeWrap = item.Text != null && item.Text.EndsWith(KnownStrings.LineWrapping, StringComparison.Ordinal);
            return string.IsNullOrEmpty(item.Text) ? item.Hyperlink : string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", GetText(item, removeWrap), item.Hyperlink, LinkWrapSuffix(removeWrap));
        }

        private static string LinkWrapSuffix(bool removeWrap)
        {
            return removeWrap ? KnownStrings.LineWrapping : string.Empty;
        }

        private static string GetText(TextItem item, bool removeWrap)
        {
            if (!removeWrap)
            {
                return item.Text;
            }

            return item.Text.Substring(0, item.Text.Length - 1);
        }

        private string Wrap(TextItem item, DocumentPartOptions documentPartOptions)
        {
            TextItem current = item;
            StringBuilder result = new StringBuilder();
            int currentLineLength = 0;
            int maxLength = documentPartOptions.MaxWidth.Value;
            while (current != null)
            {
                this.WrapItem(current, result, maxLength, ref currentLineLength);
                current = current.NextItem;
            }

            while (result.Length > 0 && result[result.Length - 1] == ' ')
            {
                result.Remove(result.Length - 1, 1);
            }

            if (!documentPartOptions.IsInline)
            {
                result.AppendLine();
                result.AppendLine();
            }

            return result.ToString();
        }

        private int GetCarriageWrapIndex(string line, int lineIndex, int currentLineLength)
        {
            int wrapIndex;
            // No room is left on the current line; -1 tells WrapItem to start a new one.
            if (currentLineLength == 0)
            {
                wrapIndex = -1;
            }
            else if (currentLineLength == line.Length - lineIndex)
            {
                // The rest of the source line fits, so the break goes after its last character.
                wrapIndex = currentLineLength + lineIndex - 1;
            }
            else
            {
                // Searches backward from the window's last character, over the whole window, for a
                // break point; returns -1 if there is none.
                wrapIndex = line.LastIndexOfAny(WrappingChars, lineIndex + currentLineLength - 1, currentLineLength);
            }

            return wrapIndex;
        }

        private void WrapItem(TextItem item, StringBuilder lineBuilder, int maxLength, ref int currentLineLength)
        {
            bool isFirstLine = true;
            string text = FormatItemText(item) ?? string.Empty;
            using (StringReader itemTextReader = new StringReader(text))
            {
                string itemText = itemTextReader.ReadLine();
                while (itemText != null)
                {
                    bool isFirstWrap = true;
                    int lineIndex = 0;
                    // A blank source line closes any open line and adds an empty line, giving a
                    // paragraph break. The extra break is skipped on the item's first line, where
                    // it only ends the line continued from the previous item.
                    if (itemText.Length == 0)
                    {
                        TrimEnd(lineBuilder);
                        if (!isFirstLine && currentLineLength > 0)
                        {
                            lineBuilder.AppendLine();
                        }

                        lineBuilder.AppendLine();
                        currentLineLength = 0;
                        isFirstLine = false;
                    }

                    while (lineIndex < itemText.Length)
                    {
                        // Example with width 10, an empty line and "hello world again": the window
                        // "hello worl" breaks after the space at 5, taking "hello " (length 6).
                        // The window "worl" has no break point, so the line closes. Then "world "
                        // is taken, "agai" forces another break, and "again" fits exactly, giving
                        // the lines "hello", "world", "again".
                        int lineLength = Math.Min(maxLength - currentLineLength, itemText.Length - lineIndex);
                        int carriageWrap = this.GetCarriageWrapIndex(itemText, lineIndex, lineLength);
                        bool isCurrentLineNotEmpty = currentLineLength > 0;
                        bool isNewStart = isFirstWrap && !isFirstLine;
                        bool isWrapNotFound = carriageWrap < 0;
                        // Breaks the line without consuming text when a new source line starts on
                        // an occupied line or no break point fits. The loop then retries the same
                        // text on a fresh line with the full width.
                        if (isCurrentLineNotEmpty && (isNewStart || isWrapNotFound))
                        {
                            TrimEnd(lineBuilder);
                            lineBuilder.AppendLine();
                            currentLineLength = 0;
                        }
                        else
                        {
                            var wrappedLine = GetWrappedLineFrom(itemText, carriageWrap, lineLength, ref lineIndex);
                            // Continuation segments lose their leading spaces so wrapped lines do
                            // not start indented; the length counts only what is appended.
                            wrappedLine = isFirstWrap ? wrappedLine : wrappedLine.TrimStart();
                            currentLineLength = currentLineLength + wrappedLine.Length;
                            lineBuilder.Append(wrappedLine);
                            isFirstWrap = false;
                        }

                        isFirstLine = false;
                    }

                    itemText = itemTextReader.ReadLine();
                }

                // ReadLine does not report the empty line after a trailing newline, so the item's
                // final line break is restored here; otherwise the next item would continue on the
                // same line.
                if (currentLineLength > 0
                    && (text.EndsWith("\n", StringComparison.Ordinal) || text.EndsWith("\r", StringComparison.Ordinal)))
                {
                    TrimEnd(lineBuilder);
                    lineBuilder.AppendLine();
                    currentLineLength = 0;
                }
            }
        }
    }
    #pragma warning restore 1591
}
