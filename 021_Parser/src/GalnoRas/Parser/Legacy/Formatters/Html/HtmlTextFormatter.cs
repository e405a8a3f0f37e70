/*
 * Renders a chain of text items, linked through NextItem, as one HTML fragment. Unless the options
 * are inline, it first opens a block element chosen from the style name. Each segment is then
 * wrapped in bold, italic and hyperlink tags as its options require, its text is escaped, and its
 * tags are closed before the next segment. The block tag is closed at the end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace GalnoRas.Parser.Legacy.Formatters.Html
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class HtmlTextFormatter : TextFormatter
    {
        protected override string FormatText(TextItem item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder builder = new StringBuilder();
            string blockTag = OpenBlock(builder, documentPartOptions);
            // Holds the closing tags for the current segment. It is cleared for every segment, so
            // no tag stays open into the next one.
            Stack<string> tags = new Stack<string>();
            for (TextItem current = item; current != null; current = current.NextItem)
            {
                tags.Clear();
                // Tags open in the order bold, italic, hyperlink. Popping the stack reverses that
                // order, so the innermost tag closes first and the tags nest properly.
                if (current.Options.IsBold)
                {
                    tags.Push(StringResources.Get(-1213575522));
                    builder.Append(StringResources.Get(-1213575514));
                }

                if (current.Options.IsItalic)
                {
                    tags.Push(StringResources.Get(-1213575504));
                    builder.Append(StringResources.Get(-1213575496));
                }

                if (current.IsHyperlink)
                {
                    tags.Push(StringResources.Get(-1213580168));
                    // The hyperlink target is HTML-encoded with WebUtility before it goes into the
                    // opening tag.
                    builder.AppendFormat(StringResources.Get(-1213575614), WebUtility.HtmlEncode(current.Hyperlink));
                }

                builder.Append(Escape(current.Text));
                while (tags.Count > 0)
                {
                    CloseTag(builder, tags.Pop());
                }
            }

            // For inline options blockTag is empty, and CloseTag writes nothing.
            CloseTag(builder, blockTag);
            return builder.ToString();
        }

        private static string GetStyleTag(string style)
        {
            // The match ignores case: the style is upper-cased with invariant rules, and null
            // becomes empty. Six known styles map to tags; anything else maps to the empty string.
            string upper = (style ?? string.Empty).ToUpperInvariant();
            if (upper == StringResources.Get(-1213580379))
            {
                return StringResources.Get(-1213575593);
            }

            if (upper == StringResources.Get(-1213580370))
            {
                return StringResources.Get(-1213575584);
            }

            if (upper == StringResources.Get(-1213580361))
            {
                return StringResources.Get(-1213575575);
            }

            if (upper == StringResources.Get(-1213580480))
            {
                return StringResources.Get(-1213575566);
            }

            if (upper == StringResources.Get(-1213580471))
            {
                return StringResources.Get(-1213575557);
            }

            if (upper == StringResources.Get(-1213580462))
            {
                return StringResources.Get(-1213575676);
            }

            return string.Empty;
        }

        private static string Escape(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            // Each replacement works on the output of the one before it, so their order matters,
            // because text produced by an earlier step can be matched by a later step. The last
            // two steps map different inputs to the same replacement.
            return text
                .Replace(StringResources.Get(-1213595161), StringResources.Get(-1213575667))
                .Replace(StringResources.Get(-1213575655), StringResources.Get(-1213575647))
                .Replace(StringResources.Get(-1213575636), StringResources.Get(-1213575628))
                .Replace(StringResources.Get(-1213585848), StringResources.Get(-1213575617))
                .Replace(StringResources.Get(-1213592439), StringResources.Get(-1213575220))
                .Replace(StringResources.Get(-1213575208), StringResources.Get(-1213575199))
                .Replace(StringResources.Get(-1213575187), StringResources.Get(-1213575199));
        }

        private static void CloseTag(StringBuilder builder, string tag)
        {
            // A null or empty tag writes nothing, which lets callers pass the empty inline block
            // tag.
            if (!string.IsNullOrEmpty(tag))
            {
                builder.AppendFormat(StringResources.Get(-1213575931), tag);
            }
        }

        private static string OpenBlock(StringBuilder builder, DocumentPartOptions options)
        {
            if (options.IsInline)
            {
                return string.Empty;
            }

            string tag = GetStyleTag(options.Style);
            // An unknown style falls back to the resource key that XmlStructuredHandler uses for
            // plain paragraphs.
            if (string.IsNullOrEmpty(tag))
            {
                tag = StringResources.Get(-1213580320);
            }

            // The opening tag uses the same format string as the list openings in
            // HtmlListFormatter, and the tag is returned so the matching close can be written
            // later.
            builder.AppendFormat(StringResources.Get(-1213575815), tag);
            return tag;
        }
    }
}
