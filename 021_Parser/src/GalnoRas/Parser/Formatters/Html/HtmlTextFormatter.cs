/*
 * Renders a chain of text fragments as one HTML block. FormatText opens a heading or paragraph
 * element chosen from the options' style, or none when inline. It then walks the fragments through
 * NextItem, wrapping each fragment's encoded text in its own bold, italic and link tags. Last, it
 * closes the block element whose name the opening step returned.
 */
namespace GalnoRas.Parser.Formatters.Html
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Represents an HTML formatter of text fragments.
    /// </summary>
    public sealed class HtmlTextFormatter : TextFormatter
    {
        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="item">Document part object to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted document part.</returns>
        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder sb = new StringBuilder();
            // The returned name is what gets closed at the end; for inline options it is empty, so
            // neither tag is written.
            string previousElementName = HtmlTextFormatter.InitSection(sb, documentPartOptions);

            // The stack reverses the opening order so tags nest: a bold, italic link ends as
            // </a></i></b>.
            Stack<string> closeTags = new Stack<string>();
            for (TextItem textItem = item; textItem != null; textItem = textItem.NextItem)
            {
                // Cleared for every fragment, so formatting never spans fragments; each opens and
                // closes its own tags.
                closeTags.Clear();

                if (textItem.Options.IsBold)
                {
                    closeTags.Push("b");
                    sb.Append("<b>");
                }

                if (textItem.Options.IsItalic)
                {
                    closeTags.Push("i");
                    sb.Append("<i>");
                }

                if (textItem.IsHyperlink)
                {
                    closeTags.Push("a");
                    // The link is HTML-encoded because it sits inside a single-quoted attribute.
                    sb.AppendFormat("<a href='{0}'>", WebUtility.HtmlEncode(textItem.Hyperlink));
                }
                
                sb.Append(NormalizeText(textItem.Text));

                while (closeTags.Count > 0)
                {
                    // This overload writes a closing tag only for a non-empty name.
                    InitSection(sb, closeTags.Pop());
                }
            }
            
            HtmlTextFormatter.InitSection(sb, previousElementName);

            return sb.ToString();
        }

        private static string InitSection(string style)
        {
            // Null counts as empty and case is ignored, so "heading2" gives "h2"; any other style
            // gives an empty string, which the caller turns into "p".
            switch ((style ?? string.Empty).ToUpperInvariant())
            {
                case "HEADING1":
                    return "h1";
                case "HEADING2":
                    return "h2";
                case "HEADING3":
                    return "h3";
                case "HEADING4":
                    return "h4";
                case "HEADING5":
                    return "h5";
                case "HEADING6":
                    return "h6";
            }

            return string.Empty;
        }

        private static string NormalizeText(string text)
        {
            switch (text)
            {
                case null:
                    return string.Empty;
                default:
                    // Encoding runs first so the <br /> tags and named entities added afterwards
                    // are not escaped; vertical tabs and line feeds both become line breaks.
                    return WebUtility.HtmlEncode(text).Replace("\v", "<br />").Replace("\n", "<br />")
                        .Replace("“", "&ldquo;").Replace("”", "&rdquo;")
                        .Replace("‘", "&lsquo;").Replace("’", "&rsquo;")
                        .Replace("…", "&hellip;").Replace("‘", "'").Replace("’", "'");
            }
        }

        private static void InitSection(StringBuilder sb, string previousElementName)
        {
            if (!string.IsNullOrEmpty(previousElementName))
            {
                sb.AppendFormat("</{0}>", previousElementName);
            }
        }

        private static string InitSection(StringBuilder sb, DocumentPartOptions documentPartOptions)
        {
            if (documentPartOptions.IsInline)
            {
                return string.Empty;
            }

            string elementName = InitSection(documentPartOptions.Style);
            if (string.IsNullOrEmpty(elementName))
            {
                elementName = "p";
            }
            sb.AppendFormat("<{0}>", elementName);
            return elementName;
        }
    }
}
