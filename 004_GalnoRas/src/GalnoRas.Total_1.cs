/*
 * Turns XML or HTML text into a highlighted HTML document, and escapes or links plain text for
 * that output. LoadFromStream reads the whole stream, tokenizes it and can repair its structure.
 * It inserts an evaluation marker when the license check fails. It then returns the formatter's
 * result, or builds a document whose stylesheet holds fonts for each markup part. EscapeHtmlText
 * and LinkifyUris are standalone string transforms, and LinkifyUris uses IsUriCharacter to decide
 * where a link ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Editor.Options;

internal static partial class HtmlTextHelper
{
    /// <summary>
    /// Letters, digits and the listed punctuation extend a link. Whitespace, quotes, '&lt;', '&gt;'
    /// and '%' are absent, so any of them ends the match.
    /// </summary>
    private const string UriCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~:/?#[]@!$&'()*+,;=";

    internal static HtmlDom2 LoadFromStream(Stream stream, XmlEditOptions options)
    {
        Encoding defaultEncoding = Encoding.UTF8;
        // Reading uses options.Encoding, or UTF-8 when it is null, and the same encoding is later
        // written into the head as the charset.
        string text = new StreamReader(stream, options.Encoding ?? defaultEncoding).ReadToEnd();
        HtmlTokensContainer tokens = TagParsing.Parse(text, 0, TagParsing.TagFlags.Default);
        if (options.FixIncorrectStructure)
        {
            StructureFixer.Fix(tokens);
        }

        if (!LicenseState3.DefaultResources.CheckStatus())
        {
            InsertTrialMarker(tokens);
        }

        // A non-null formatter result is returned as is, skipping the stylesheet and charset
        // steps.
        HtmlDom2 formatted = XmlNodeFormatter.Format(tokens, options);
        if (formatted != null)
        {
            return formatted;
        }

        HtmlDom2 document = BuildDocument(tokens, options.TrimTrailingWhitespaces, options.RecognizeUris, options.RecognizeEmails, options.AttributeValuesQuoteType);
        StyleSheet styleSheet = new StyleSheet("style.css");
        document.GetRuleSets().Add(styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.InnerTextFontSettings, MarkupPart.InnerText, styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.HtmlCommentsFontSettings, MarkupPart.HtmlComments, styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.CDataFontSettings, MarkupPart.CData, styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.XmlTagsFontSettings, MarkupPart.XmlTags, styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.AttributeNamesFontSettings, MarkupPart.AttributeNames, styleSheet);
        WebFontCssConverter.ApplyFont(options.HighlightOptions.AttributeValuesFontSettings, MarkupPart.AttributeValues, styleSheet);
        document.GetHead().SetCharset(options.Encoding ?? defaultEncoding);
        return document;
    }

    private static void InsertTrialMarker(HtmlTokensContainer tokens)
    {
        NamedItemCollection2 attributes = new NamedItemCollection2();
        attributes.Add(new NameValuePair("message", "Evaluation Only. Created with GalnoRas.Editor. Copyright 2003-2023 GalnoRas"));
        StartTag2 marker = new StartTag2(null, null, "Trial", false, true, attributes);

        // The marker goes in once a declaration, a doctype and a start tag have all been seen, or
        // once more than ten nodes have been visited. If the tokens run out before either happens,
        // no marker is added.
        bool hasDeclaration = false;
        bool hasDoctype = false;
        bool hasStartTag = false;
        int count = 0;
        for (ElementBase5 node = tokens.First(); node != null; node = node.GetNext())
        {
            count++;
            if (node is XmlDeclaration3)
            {
                hasDeclaration = true;
            }
            else if (node is DoctypeDelimiters)
            {
                hasDoctype = true;
            }
            else if (node is StartTag2)
            {
                hasStartTag = true;
            }

            if ((hasDeclaration && hasDoctype && hasStartTag) || count > 10)
            {
                // Inserting before the next node places the marker after the current one; when the
                // current node is last, the marker goes before it.
                tokens.InsertBefore(marker, node.GetNext() ?? node);
                return;
            }
        }
    }

    internal static string EscapeHtmlText(string text)
    {
        // Only the empty string returns early; null passes this check and fails on text.Length.
        if (text == "")
        {
            return text;
        }

        StringBuilder builder = StringBuilderPool.Acquire(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char current = text[i];
            // A lone CR and a CR LF pair both become one line break. A lone LF instead falls into
            // the whitespace branch.
            if (current == '\r')
            {
                if (i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                builder.Append("<br/>");
            }
            else if (current == '<')
            {
                builder.Append("&lt;");
            }
            else if (current == '>')
            {
                builder.Append("&gt;");
            }
            else if (current == '&')
            {
                builder.Append("&amp;");
            }
            else if (current == '\t')
            {
                builder.Append("&emsp;&emsp;");
            }
            else if (char.IsWhiteSpace(current))
            {
                // A whitespace character at the very end is copied unchanged. Otherwise a run of n
                // characters becomes n - 1 non-breaking spaces plus one space, so "a   b" yields
                // "a&nbsp;&nbsp; b".
                if (i == text.Length - 1)
                {
                    builder.Append(current);
                }
                else
                {
                    int spaces = 1;
                    int next = i + 1;
                    while (next < text.Length && text[next] == ' ')
                    {
                        next++;
                        spaces++;
                    }

                    // When the run reaches the end, i becomes the length and the loop stops.
                    // Otherwise i points at the run's last space, and the loop's increment moves
                    // past it.
                    i = next == text.Length ? next : next - 1;

                    if (spaces == 1)
                    {
                        builder.Append(' ');
                    }
                    else
                    {
                        builder.Append(TextDirectionAlt.Repeat("&nbsp;", spaces - 1) + " ");
                    }
                }
            }
            else
            {
                builder.Append(current);
            }
        }

        return StringBuilderPool.ToStringAndRelease(builder);
    }

    internal static string LinkifyUris(string text)
    {
        List<SubString> prefixes = TextDirectionAlt.FindAll(text, StringComparison.OrdinalIgnoreCase, new string[] { "http://", "https://" });
        if (prefixes.Count == 0)
        {
            return text;
        }

        prefixes.Sort();
        List<SubString> uris = new List<SubString>(prefixes.Count);
        for (int i = 0; i < prefixes.Count; i++)
        {
            SubString prefix = prefixes[i];
            // Each match is scanned only up to the character before the next prefix, so links
            // written back to back stay separate.
            int limit = i == prefixes.Count - 1 ? text.Length - 1 : prefixes[i + 1].StartIndexOf() - 1;
            int length = 0;
            int position = prefix.EndIndex() + 1;
            while (position <= limit)
            {
                bool isUriCharacter = IsUriCharacter(text[position]);
                if (isUriCharacter && position == limit)
                {
                    uris.Add(SubString.CreateBetween(text, prefix.StartIndexOf(), position));
                    break;
                }

                if (!isUriCharacter || position >= limit)
                {
                    if (!isUriCharacter && length > 0)
                    {
                        uris.Add(SubString.CreateBetween(text, prefix.StartIndexOf(), position - 1));
                        break;
                    }

                    if (!isUriCharacter && length == 0)
                    {
                        break;
                    }

                    throw new InvalidOperationException("Internal error - Unexpected condition in the 1st stage of URI transformation");
                }

                position++;
                length++;
            }
        }

        if (uris.Count == 0)
        {
            return text;
        }

        StringBuilder builder = StringBuilderPool.Acquire(text.Length);
        int copied = 0;
        for (int i = 0; i < uris.Count; i++)
        {
            SubString uri = uris[i];
            // Text between the previous link and this one is copied first, and copied then moves
            // just past this link's end.
            if (uri.StartIndexOf() > 0 && copied < uri.StartIndexOf())
            {
                builder.Append(TextDirectionAlt.ExtractRange(text, copied, uri.StartIndexOf(), true, false, true));
            }

            // The href and the visible text are both the matched text, and the link opens in a
            // blank target.
            AnchorElement2 anchor = new AnchorElement2();
            anchor.Href(uri.GetValue());
            anchor.LinkTarget(LinkTarget2.Blank);
            anchor.SetInnerText(uri.GetValue());
            string markup = anchor.ToCssString(new HtmlSerializerSettings());
            builder.Append(markup);
            copied = uri.EndIndex() + 1;
        }

        if (copied < text.Length)
        {
            CollectionHelpers.AppendSubstring(builder, text, copied);
        }

        return builder.ToString();
    }

    private static bool IsUriCharacter(char value)
    {
        for (int i = 0; i < UriCharacters.Length; i++)
        {
            if (value == UriCharacters[i])
            {
                return true;
            }
        }

        return false;
    }
}
