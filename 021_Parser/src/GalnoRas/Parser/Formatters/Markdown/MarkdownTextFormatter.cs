namespace GalnoRas.Parser.Formatters.Markdown
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Markdown text formatter
    /// </summary>
    public sealed class MarkdownTextFormatter : TextFormatter
    {
        #region Fields

        /// <summary>
        /// These characters are always escaped, wherever they appear.
        /// </summary>
        private static readonly char[] cursiveMarkers = new[] { '*', '`' };

        /// <summary>
        /// Characters that may start Markdown syntax; each one found is passed to ProcessChar.
        /// </summary>
        private static readonly char[] markerChars = new[] { '#', '*', '_', '+', '-', '.', '>', '`', };
        #endregion

        #region TextFormatter members

        /// <summary>
        /// Formats the text.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="documentPartOptions">The options.</param>
        /// <returns>The formatted text.</returns>
        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Styles the switch below does not map give an empty prefix, and the text is written
            // without a heading marker.
            string headingText = ConvertHeading(documentPartOptions.Style);
            if (!string.IsNullOrEmpty(headingText))
            {
                stringBuilder.Append(headingText);
            }

            for (TextItem text = item; text != null; text = text.NextItem)
            {
                string markerText = HeaderOptionsToMarkerText(text);
                // Escaping depends on whether this run starts the output, since list and emphasis
                // markers only matter at the start of a line.
                string plainText = CleanText(text.Text, stringBuilder.Length == 0);

                StartHyperlink(stringBuilder, text);
                if (string.IsNullOrEmpty(markerText))
                {
                    stringBuilder.Append(plainText);
                }
                else
                {
                    // Emphasis markers must touch the text, so leading and trailing spaces are
                    // moved outside them, e.g. "  bold " becomes "  **bold** ".
                    int leadingSpacesCount = GetLeadingSpacesCount(plainText);
                    int trailingSpacesCount = GetTrailingSpacesCount(plainText);
                    if (leadingSpacesCount > 0)
                    {
                        stringBuilder.Append(new string(' ', leadingSpacesCount));
                    }

                    // A run made only of spaces gives trailingSpacesCount 0, which is not greater
                    // than the leading count, so nothing more is written for it.
                    if (trailingSpacesCount > leadingSpacesCount)
                    {
                        stringBuilder.Append(markerText);
                        stringBuilder.Append(
                            plainText.Substring(
                                leadingSpacesCount,
                                trailingSpacesCount - leadingSpacesCount));
                        stringBuilder.Append(markerText);
                        if (trailingSpacesCount < plainText.Length)
                        {
                            stringBuilder.Append(new string(' ', plainText.Length - trailingSpacesCount));
                        }
                    }
                }

                CloseHyperlink(stringBuilder, text);
            }

            // A block part ends with a blank line so the next Markdown block starts separately;
            // inline parts continue on the same line.
            CloseDocumentPart(documentPartOptions, stringBuilder);

            return stringBuilder.ToString();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Counts the spaces at the start of the text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Number of leading spaces.</returns>
        private static int GetLeadingSpacesCount(string text)
        {
            int count = 0;
            while (count < text.Length && text[count] == ' ')
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Gets the length of the text without its trailing spaces.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Index after the last non-space character.</returns>
        private static int GetTrailingSpacesCount(string text)
        {
            int count = text.Length;
            while (count > 0 && text[count - 1] == ' ')
            {
                count--;
            }

            return count;
        }

        /// <summary>
        /// Closes a document part that is not inline.
        /// </summary>
        /// <param name="documentPartOptions">Options of the document part.</param>
        /// <param name="stringBuilder">Output.</param>
        private static void CloseDocumentPart(DocumentPartOptions documentPartOptions, StringBuilder stringBuilder)
        {
            if (!documentPartOptions.IsInline)
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine();
            }
        }

        /// <summary>
        /// Opens a hyperlink if the item is a hyperlink.
        /// </summary>
        /// <param name="stringBuilder">Output.</param>
        /// <param name="item">Text item.</param>
        private static void StartHyperlink(StringBuilder stringBuilder, TextItem item)
        {
            if (item.IsHyperlink)
            {
                stringBuilder.Append(@"[ ");
            }
        }

        /// <summary>
        /// Closes a hyperlink if the item is a hyperlink.
        /// </summary>
        /// <param name="stringBuilder">Output.</param>
        /// <param name="item">Text item.</param>
        private static void CloseHyperlink(StringBuilder stringBuilder, TextItem item)
        {
            if (item.IsHyperlink)
            {
                stringBuilder.Append(@" ](");
                stringBuilder.Append(item.Hyperlink);
                stringBuilder.Append(@")");
            }
        }

        /// <summary>
        /// Converts the style of the document part to a heading prefix.
        /// </summary>
        /// <param name="text">Style name.</param>
        /// <returns>Heading prefix or empty string.</returns>
        private static string ConvertHeading(string text)
        {
            // Matching is case-insensitive, and a null style is treated as having no heading.
            string x = (text == null ? string.Empty : text).ToUpperInvariant();

            switch (x)
            {
                case "TITLE:1":
                    return " # ";
                case "TITLE:2":
                    return " ### ";
                case "TITLE:3":
                    return " #### ";
                case "TITLE:4":
                    return " ##### ";
                case "ITEM:1":
                    return " ###### ";
                case "ITEM:2":
                    return " ####### ";
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts header options to text.
        /// </summary>
        /// <param name="item">Header options.</param>
        /// <returns>Text.</returns>
        private static string HeaderOptionsToMarkerText(TextItem item)
        {
            string result;
            // Bold italic uses the triple marker; checking it first stops the italic-only or
            // bold-only branch from taking it.
            if (item.Options.IsItalic && item.Options.IsBold)
            {
                result = @"***";
            }
            else if (item.Options.IsItalic)
            {
                result = @"_";
            }
            else if (item.Options.IsBold)
            {
                result = @"**";
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Escapes markdown markers in the text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="isFirstText">Whether the text starts the output.</param>
        /// <returns>Escaped text.</returns>
        private static string CleanText(string text, bool isFirstText)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int start = 0;
            // start is set to -1 once no further marker is found, and that ends the loop.
            while (start >= 0 && start < text.Length)
            {
                int markerIndex = text.IndexOfAny(markerChars, start);
                if (markerIndex < 0)
                {
                    // Text after the last marker, or all of it when there is no marker, is copied
                    // unchanged.
                    stringBuilder.Append(text.Substring(start, text.Length - start));
                    start = -1;
                }
                else
                {
                    stringBuilder.Append(text.Substring(start, markerIndex - start));
                    // Every character in markerChars is handled by one of the Process methods, so
                    // the marker is always written here, escaped or not.
                    ProcessChar(text, isFirstText, stringBuilder, markerIndex);
                    start = markerIndex + 1;
                }
            }
            
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes the marker character at the specified index.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="isFirstText">Whether the text starts the output.</param>
        /// <param name="stringBuilder">Output.</param>
        /// <param name="startIndex">Index of the marker character.</param>
        /// <returns>True if the character was written.</returns>
        private static bool ProcessChar(string text, bool isFirstText, StringBuilder stringBuilder, int startIndex)
        {
            // Order matters: '*' is in cursiveMarkers, so ProcessCursiveMarker always escapes it
            // first and ProcessAsterisk is never reached with it.
            bool markerProcessed = ProcessCursiveMarker(stringBuilder, text, startIndex) || ProcessAsterisk(stringBuilder, text, startIndex, isFirstText) || ProcessUnderscore(stringBuilder, text, startIndex);

            // '+', '-' and '.' are treated as possible list markers only when no emphasis rule has
            // handled the character.
            bool listMarkerProcessed = !markerProcessed && (ProcessDash(stringBuilder, text, startIndex, isFirstText) || ProcessPointProcessed(stringBuilder, text, startIndex, isFirstText));
            return markerProcessed || listMarkerProcessed;
        }

        /// <summary>
        /// If the character at <paramref name="number"/> is one of the cursive markers, it is added to <paramref name="stringBuilder"/> in escape form.
        /// </summary>
        /// <returns>
        /// True if the character is a cursive marker, otherwise false.
        /// </returns>
        private static bool ProcessCursiveMarker(StringBuilder stringBuilder, string str, int number)
        {
            bool includeInCycle = false;
            for (int i = 0; i < cursiveMarkers.Length; i++)
            {
                if (cursiveMarkers[i] == str[number])
                {
                    includeInCycle = true;
                    break;
                }
            }

            if (includeInCycle)
            {
                stringBuilder.Append(@"\");
                stringBuilder.Append(str[number]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// If the asterisk is found in <paramref name="str"/>, it is added to <paramref name="stringBuilder"/>, escaped unless it cannot start emphasis.
        /// </summary>
        /// <returns>True if the asterisk is found in <paramref name="str"/>, otherwise false.</returns>
        private static bool ProcessAsterisk(StringBuilder stringBuilder, string str, int number, bool isFirstText)
        {
            if (str[number] == '*')
            {
                // The name says "preceded", but the check looks at the next character.
                bool isFollowedBySpace = IsPrecedSpace(str, number);
                bool isLineStart = isFollowedBySpace && IsPrecedChar(str, number, isFirstText);
                if (isLineStart || !isFollowedBySpace)
                {
                    stringBuilder.Append(@"\");
                }

                stringBuilder.Append(str[number]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// if the marker is found in <paramref name="str"/>, the marker is added to <paramref name="stringBuilder"/> in escape form.
        /// </summary>
        /// <returns>True if the markder is found in <paramref name="str"/>, otherwise false.</returns>
        private static bool ProcessUnderscore(StringBuilder stringBuilder, string str, int startIndex)
        {
            if (str[startIndex] == '_')
            {
                // An underscore followed by a space cannot open emphasis, so only that case is
                // left unescaped.
                if (!IsPrecedSpace(str, startIndex))
                {
                    stringBuilder.Append(@"\");
                }

                stringBuilder.Append(str[startIndex]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// if the markder is found in <paramref name="str"/>, the markder is added to <paramref name="stringBuilder"/> in escape form.
        /// </summary>
        /// <returns>True if the markder is found in <paramref name="str"/>, otherwise false.</returns>
        private static bool ProcessDash(StringBuilder stringBuilder, string str, int number, bool isFirstText)
        {
            if (str[number] == '+' || str[number] == '-')
            {
                bool isF = IsPrecedSpace(str, number);
                bool isP = IsPrecedChar(str, number, isFirstText);
                // '+' or '-' at the start of the first line, followed by a space, would start a
                // bullet list, so only that case is escaped.
                if (isF && isP)
                {
                    stringBuilder.Append(@"\");
                }

                stringBuilder.Append(str[number]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// if the markder is found in <paramref name="str"/>, the markder is added to <paramref name="stringBuilder"/> in escape form.
        /// </summary>
        /// <returns>True if the markder is found in <paramref name="str"/>, otherwise false.</returns>
        private static bool ProcessPointProcessed(StringBuilder stringBuilder, string str, int startIndex, bool isFirstText)
        {
            if (str[startIndex] == '.')
            {
                // s is all the text before the point, used to test for a leading number such as
                // "12" in "12. ".
                string s = str.Substring(0, startIndex);
                bool isF = IsPrecedSpace(str, startIndex);
                bool isP = IsPrecedDigit(s, isFirstText);
                // A point after a line-start number and followed by a space would start an ordered
                // list, so it is escaped, e.g. "1\. text".
                if (isF && isP)
                {
                    stringBuilder.Append(@"\");
                }

                stringBuilder.Append(str[startIndex]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether the text consists of digits and points only.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="isFirstText">Whether the text starts the output.</param>
        /// <returns>True if the text looks like a list number.</returns>
        private static bool IsPrecedDigit(string text, bool isFirstText)
        {
            // Only the first run can begin a line, so later runs are never treated as list
            // numbers.
            if (!isFirstText)
            {
                return false;
            }
            const string ps = @"^[\d.]+$";
            return Regex.IsMatch(text, ps);
        }

        /// <summary>
        /// Checks whether the character after the specified index is a space.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="number">Index.</param>
        /// <returns>True if a space follows.</returns>
        private static bool IsPrecedSpace(string text, int number)
        {
            // A marker at the end of the text has nothing after it and counts as not followed by a
            // space.
            if (number + 1 >= text.Length)
            {
                return false;
            }

            return text[number + 1] == ' ';
        }

        /// <summary>
        /// Checks whether only spaces precede the specified index.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="number">Index.</param>
        /// <param name="isFirstText">Whether the text starts the output.</param>
        /// <returns>True if the index is at the start of the line.</returns>
        private static bool IsPrecedChar(string text, int number, bool isFirstText)
        {
            if (!isFirstText)
            {
                return false;
            }

            // True only when everything before the index is whitespace, i.e. the marker is the
            // first visible character.
            return text.Substring(0, number).Trim().Length == 0;
        }
        #endregion
    }
}
