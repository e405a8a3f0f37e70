/*
 * Converts a chain of text items, linked through NextItem, into one Markdown paragraph or heading.
 * FormatText writes a heading prefix taken from the part's style. For each item it then escapes
 * the text with FormatTextContent, wraps it in emphasis markers and, for a hyperlink, in
 * [text](link). Escaping passes each special character through a fixed chain of handlers. Several
 * of these escape list or emphasis markers only at the very start of the output, which the isFirst
 * flag signals. A part that is not inline ends with a blank line.
 */
namespace GalnoRas.Parser.Legacy.Formatters.Markdown
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    ///   Text converter to markdown document format
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class MarkdownTextFormatter : TextFormatter
    {
        #region Static Fields

        /// <summary>
        /// BackslashCharacter escapes these characters wherever they appear, before any other rule
        /// is tried.
        /// </summary>
        private static readonly char[] EscapedMarkdownCharacters;

        /// <summary>
        /// Only characters in this array reach FormatSpecialCharacters, so the rules for '*', '_',
        /// '+', '-' and '.' apply only to the ones it contains.
        /// </summary>
        private static readonly char[] SpecialMarkdownCharacters;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Format text
        /// </summary>
        /// <param name="item">
        ///   The item
        /// </param>
        /// <param name="documentPartOptions">
        ///   The documentPartOptions
        /// </param>
        /// <returns>
        ///   Formatted text
        /// </returns>
        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            var result = new StringBuilder();
            var style = GetMarkdownStyle(documentPartOptions.Style);
            if (!String.IsNullOrEmpty(style))
            {
                result.Append(style);
            }

            for (TextItem current = item; current != null; current = current.NextItem)
            {
                string styles = BuildTextItemStylesBegin(current);
                // isFirst is true only while nothing has been appended, so a heading prefix or an
                // earlier item turns the start-of-output rules off. It is taken before '[' is
                // added, so a hyperlink that comes first still counts as first.
                string text = FormatTextContent(current.Text, result.Length == 0);
                AppendSplitter(result, current);
                if (String.IsNullOrEmpty(styles))
                {
                    result.Append(text);
                }
                else
                {
                    // Leading and trailing spaces stay outside the markers: "  bold " with "__"
                    // gives "  __bold__ ". Text made only of spaces gets its spaces and no
                    // markers, and empty text adds nothing.
                    int position = CalculatePreSpacesCount(text);
                    int end = CalculatePostSpacesCount(text);
                    if (position > 0)
                    {
                        result.Append(new string(' ', position));
                    }

                    if (end > position)
                    {
                        result.Append(styles);
                        result.Append(text, position, end - position);
                        // The closing marker mirrors the opening string; for bold italic "__*"
                        // it is "*__".
                        char[] closing = styles.ToCharArray();
                        Array.Reverse(closing);
                        result.Append(closing);
                        if (end < text.Length)
                        {
                            result.Append(new string(' ', text.Length - end));
                        }
                    }
                }

                // The link closes after the closing marker, so any emphasis sits inside the link
                // text; Hyperlink is appended as it is.
                AppendSplitterEnd(result, current);
            }

            AppendSplitterInline(documentPartOptions, result);
            return result.ToString();
        }

        #endregion

        #region Methods

        private static int CalculatePreSpacesCount(string text)
        {
            int i = 0;
            for (; i < text.Length && text[i] == ' '; i++)
            {
            }

            return i;
        }

        private static int CalculatePostSpacesCount(string text)
        {
            // Returns the index just past the last non-space character, which is 0 for a string of
            // only spaces.
            int i = text.Length;
            for (; i > 0 && text[i - 1] == ' '; i--)
            {
            }

            return i;
        }

        private static void AppendSplitterInline(DocumentPartOptions documentPartOptions, StringBuilder result)
        {
            if (!documentPartOptions.IsInline)
            {
                result.AppendLine();
                result.AppendLine();
            }
        }

        private static void AppendSplitter(StringBuilder result, TextItem item)
        {
            if (item.IsHyperlink)
            {
                result.Append('[');
            }
        }

        private static void AppendSplitterEnd(StringBuilder result, TextItem item)
        {
            if (!item.IsHyperlink)
            {
                return;
            }

            result.Append("](");
            result.Append(item.Hyperlink);
            result.Append(')');
        }

        private static string GetMarkdownStyle(string style)
        {
            // Matching ignores case and treats null as empty; any style other than H1 to H6 adds
            // no prefix.
            switch ((style ?? String.Empty).ToUpperInvariant())
            {
                case "H1":
                    return "# ";
                case "H2":
                    return "## ";
                case "H3":
                    return "### ";
                case "H4":
                    return "#### ";
                case "H5":
                    return "##### ";
                case "H6":
                    return "###### ";
                default:
                    return String.Empty;
            }
        }

        private static string BuildTextItemStylesBegin(TextItem item)
        {
            return item.Options.IsItalic && item.Options.IsBold ? "__*" :
                        item.Options.IsItalic ? "_" :
                        item.Options.IsBold ? "__" : String.Empty;
        }

        private static string FormatTextContent(string value, bool isFirst)
        {
            var result = new StringBuilder();
            int i = 0;
            // Text between special characters is copied unchanged. Each special character is
            // handed to FormatSpecialCharacters, and scanning resumes just after it.
            while (i >= 0 && i < value.Length)
            {
                int character = value.IndexOfAny(SpecialMarkdownCharacters, i);
                if (character < 0)
                {
                    result.Append(value, i, value.Length - i);
                    i = -1;
                    break;
                }

                result.Append(value, i, character - i);
                FormatSpecialCharacters(value, isFirst, result, character);
                i = character + 1;
            }

            return result.ToString();
        }

        private static bool FormatSpecialCharacters(string sourceText, bool isFirst, StringBuilder result, int i)
        {
            // The order matters. A character in EscapedMarkdownCharacters is always escaped, and
            // the later rules never see it. The '+', '-' and '.' rules run only if none of the
            // first three matched. The first handler that matches appends the character.
            bool escaped = BackslashCharacter(result, sourceText, i) ||
                                   StarCharacter(result, sourceText, i, isFirst) ||
                                   UnderscoreCharacter(result, sourceText, i);
            bool formatted = !escaped &&
                                     (FormatMinusStarCharacter(result, sourceText, i, isFirst) ||
                                      DotCharacter(result, sourceText, i, isFirst));
            return escaped || formatted;
        }

        private static bool BackslashCharacter(StringBuilder result, string sourceText, int i)
        {
            if (Array.IndexOf(EscapedMarkdownCharacters, sourceText[i]) > -1)
            {
                result.Append('\\');
                result.Append(sourceText[i]);
                return true;
            }

            return false;
        }

        private static bool StarCharacter(StringBuilder result, string sourceText, int i, bool isFirst)
        {
            if (sourceText[i] == '*')
            {
                bool isNext = HaveNextSpace(sourceText, i);
                // A star is escaped unless a space follows it; a star followed by a space is still
                // escaped at the start of the output. So "*x" becomes "\*x" and a leading "* item"
                // becomes "\* item", while "a * b" stays as it is.
                if (isNext && IsFirstLine(sourceText, i, isFirst) || !isNext)
                {
                    result.Append('\\');
                }

                result.Append(sourceText[i]);
                return true;
            }

            return false;
        }

        private static bool UnderscoreCharacter(StringBuilder result, string sourceText, int i)
        {
            if (sourceText[i] == '_')
            {
                // Only an underscore followed by a space is left as it is: "a_b" becomes "a\_b",
                // while "a_ b" stays.
                if (!HaveNextSpace(sourceText, i))
                {
                    result.Append('\\');
                }

                result.Append(sourceText[i]);
                return true;
            }

            return false;
        }

        private static bool FormatMinusStarCharacter(StringBuilder result, string sourceText, int i, bool isFirst)
        {
            if (sourceText[i] == '+' || sourceText[i] == '-')
            {
                bool isNext = HaveNextSpace(sourceText, i);
                // These are escaped only when a space follows them at the start of the output, so
                // a leading "- item" becomes "\- item", while "a - b" and "-x" stay.
                if (isNext && IsFirstLine(sourceText, i, isFirst))
                {
                    result.Append('\\');
                }

                result.Append(sourceText[i]);
                return true;
            }

            return false;
        }

        private static bool DotCharacter(StringBuilder result, string sourceText, int i, bool isFirst)
        {
            if (sourceText[i] == '.')
            {
                string preValue = sourceText.Substring(0, i);
                bool isNextSpace = HaveNextSpace(sourceText, i);
                // preValue is this item's text before the dot, not the whole output.
                bool isList = IsList(preValue, isFirst);
                // When isFirst is set, "1. item" becomes "1\. item", while "v1. x" stays.
                if (isNextSpace && isList)
                {
                    result.Append('\\');
                }

                result.Append(sourceText[i]);
                return true;
            }

            return false;
        }

        private static bool IsList(string value, bool isFirst)
        {
            // The pattern is anchored only at the start, so any text before the dot that begins
            // with optional whitespace and a digit qualifies, for example "3 apples. x".
            return isFirst && Regex.IsMatch(value, @"^\s*\d+");
        }

        private static bool HaveNextSpace(string value, int i)
        {
            // The last character has no next one and counts as not followed by a space; only ' '
            // counts, not a tab.
            if (i + 1 >= value.Length)
            {
                return false;
            }

            return value[i + 1] == ' ';
        }

        private static bool IsFirstLine(string value, int i, bool isFirst)
        {
            if (!isFirst)
            {
                return false;
            }

            // Only the start of the whole value counts, so a marker after a newline inside the
            // value is not first. Trim removes any whitespace, so a marker after leading spaces or
            // tabs still is.
            return value.Substring(0, i).Trim().Length == 0;
        }

        #endregion
    }
}
