/*
 * Turns formatting markup into a list of styled TextStyle segments, and from those into plain
 * text. Normalize decodes code-page characters and strips control characters. ParseSegments scans
 * characters into a pending buffer and flushes it into segments at each format code, brace or %%U
 * toggle. Braces save and restore style copies, and ApplyFormatCode changes the current style in
 * place. CreateSegments splits each flushed piece into words and gives every word its own clone of
 * the style. ConvertToPlainText then joins the words back together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

[Label]
internal static class MarkupTextConverter
{
    /// <summary>
    /// Builds the result by walking the segments in order and appending the word CreateSegments
    /// stored via SetFontName. After that come any fill-pattern title and subtitle, a newline for
    /// wrapped segments and the separator entry for background segments.
    /// </summary>
    public static string ConvertToPlainText(string text)
    {
        string normalized = Normalize(text, CodePage2.Default);
        var baseStyle = new TextStyle();
        List<TextStyle> segments = ParseSegments(normalized, baseStyle, true);
        string result = string.Empty;

        foreach (TextStyle segment in segments)
        {
            if (!string.IsNullOrEmpty(segment.GetFontName()))
            {
                result += segment.GetFontName();
            }

            if (segment.GetFillPattern() != null)
            {
                result = result + segment.GetFillPattern().GetTitle() + StringTable.GetString(1522870010) + segment.GetFillPattern().GetSubtitle();
            }

            if (segment.GetIsWrapped())
            {
                result += Environment.NewLine;
            }

            if (segment.GetHasBackground())
            {
                result += StringTable.GetString(1522931482);
            }
        }

        return result;
    }

    public static List<TextStyle> ParseSegments(string text, TextStyle baseStyle, bool parseFormatting)
    {
        // A backslash starts a format code only when one of these characters follows it; any other
        // backslash stays in the text.
        var formatCodes = new List<char> { 'L', 'l', 'P', 'H', 'W', 'F', 'f', 'C', 'c', 'p', 'A', 'S', 'T', 'O', 'o', 'Q' };
        var styleStack = new Stack<TextStyle>();
        var segments = new List<TextStyle>();
        string pending = string.Empty;
        // CreateSegments always returns at least one segment, so index 0 exists. This call also
        // clears the wrapped, background and fill-pattern settings on baseStyle itself.
        TextStyle style = CreateSegments(baseStyle, ref pending)[0];

        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            // The index is clamped, so on the last character next equals ch and nothing is read
            // past the end.
            char next = text[Math.Min(i + 1, text.Length - 1)];

            // %%U or %%u toggles underline after flushing pending text, so earlier text keeps the
            // old state. The marker characters are not skipped and still reach pending at the end
            // of the loop body.
            if (ch == '%' && next == '%')
            {
                char code = text[Math.Min(i + 2, text.Length - 1)];
                if ((code == 'U' || code == 'u') && !string.IsNullOrEmpty(pending))
                {
                    segments.AddRange(CreateSegments(style, ref pending));
                }

                if (code == 'U' || code == 'u')
                {
                    style.SetIsUnderlined(!style.GetIsUnderlined());
                }
            }

            if (parseFormatting)
            {
                // && binds tighter than ||, so this matches a backslash followed by a known code
                // letter, the pair ^I, or a lone tab.
                if (ch == '\\' && formatCodes.Contains(next) || (ch == '^' && next == 'I' || ch == '\t'))
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        segments.AddRange(CreateSegments(style, ref pending));
                    }

                    int end = FindCodeEnd(text, i + 1, new[] { ';', '\\', '{', '}' });
                    if (end >= 0)
                    {
                        // The code runs from the trigger character through end inclusive. When
                        // ApplyFormatCode returns true, pending has just been flushed, so the
                        // emitted segment exists only to carry the one-shot wrapped, background or
                        // fill-pattern state.
                        if (ApplyFormatCode(style, text.Substring(i, end - i + 1)))
                        {
                            segments.AddRange(CreateSegments(style, ref pending));
                        }

                        // The loop increment then resumes at the character after the code.
                        i = end;
                        continue;
                    }

                    i = text.Length;
                    continue;
                }

                if (ch == '{')
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        segments.AddRange(CreateSegments(style, ref pending));
                    }

                    // '{' saves a copy of the current style, and the matching '}' restores it,
                    // discarding changes made inside the braces. A '}' with nothing saved is
                    // ignored.
                    styleStack.Push(style.Clone());
                    continue;
                }

                if (ch == '}')
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        segments.AddRange(CreateSegments(style, ref pending));
                    }

                    if (styleStack.Count <= 0)
                    {
                        continue;
                    }

                    style = styleStack.Pop();
                    continue;
                }
            }

            pending += ch.ToString();
        }

        // Trailing text made only of whitespace is dropped instead of becoming a segment.
        if (!string.IsNullOrEmpty(pending) && pending.Trim().Length > 0)
        {
            segments.AddRange(CreateSegments(style, ref pending));
        }

        return segments;
    }

    /// <summary>
    /// Returns the index of the last character of the code that begins just before start. A tab is
    /// a code by itself, and P, I, L, l, O and o make two-character codes. Any other code ends at
    /// the nearest ';' (included), just before the nearest backslash or brace, or at the end of the
    /// text. In \H2.5x;ab with start 1, the ';' at index 6 gives end 6.
    /// </summary>
    private static int FindCodeEnd(string text, int start, char[] terminators)
    {
        if (text[start - 1] == '\t')
        {
            return start - 1;
        }

        if (new List<char> { 'P', 'I', 'L', 'l', 'O', 'o' }.Contains(text[start]))
        {
            return start;
        }

        int end = text.Length - 1;
        for (int i = 0; i < terminators.Length; i++)
        {
            // A miss (-1, shifted to -2 for the later terminators) and index 0 both fail the > 0
            // test and are ignored.
            int index = text.IndexOf(terminators[i], start) - (i != 0 ? 1 : 0);
            if (index > 0)
            {
                end = Math.Min(end, index);
            }
        }

        return end;
    }

    /// <summary>
    /// Each CJK ideograph is a word of its own. Other runs are split on space and ideographic
    /// space, and the separator entry is appended to every piece except the run's last. "ab cd"
    /// gives "ab" plus separator and "cd", and two spaces in a row produce an empty piece.
    /// </summary>
    private static List<string> SplitWords(string text)
    {
        var words = new List<string>();
        text = text.TrimEnd();
        char[] separators = { ' ', '\u3000' };

        for (int i = 0; i < text.Length; i++)
        {
            if (TextEscapeHelper.IsCjkIdeograph(text[i]))
            {
                words.Add(text[i].ToString());
            }
            else
            {
                int start = i;
                int count = 0;
                for (; i < text.Length; i++)
                {
                    if (TextEscapeHelper.IsCjkIdeograph(text[i]))
                    {
                        // Steps back so the outer loop's increment revisits the ideograph.
                        i--;
                        break;
                    }

                    count++;
                }

                string[] parts = text.Substring(start, count).Split(separators);
                for (int j = 0; j < parts.Length; j++)
                {
                    words.Add(j < parts.Length - 1 ? parts[j] + StringTable.GetString(1522931482) : parts[j]);
                }
            }
        }

        return words;
    }

    /// <summary>
    /// Makes one clone of style per word and empties pending through the ref parameter. Text
    /// containing Hebrew stays one word, and when the split yields a single word the whole cleaned
    /// text is used instead.
    /// </summary>
    private static List<TextStyle> CreateSegments(TextStyle style, ref string pending)
    {
        var segments = new List<TextStyle>();
        string text = TextEscapeHelper.UnescapeText(pending.Replace(StringTable.GetString(1522678784), StringTable.GetString(1522678795)));
        text = TextEscapeHelper.StripMarkup(text);
        bool endsWithSeparator = text.EndsWith(StringTable.GetString(1522931482));
        pending = string.Empty;

        List<string> words;
        if (TextEscapeHelper.ContainsHebrew(text))
        {
            words = new List<string> { text };
        }
        else
        {
            words = SplitWords(text);
            if (words.Count == 0)
            {
                words.Add(text);
            }
            else if (words.Count == 1)
            {
                words[0] = text;
            }

            if (endsWithSeparator)
            {
                words[words.Count - 1] += StringTable.GetString(1522931482);
            }
        }

        // Only the first word gets IsBackwards and the full text as its description. IsVertical
        // marks each word followed by another word or by a trailing separator. Later words have
        // gap, height scale and width factor zeroed.
        for (int i = 0; i < words.Count; i++)
        {
            TextStyle segment = style.Clone();
            segment.SetIsBackwards(i == 0);
            segment.SetIsVertical(i < words.Count - 1 || endsWithSeparator);
            segment.SetFontName(words[i]);
            if (i == 0)
            {
                segment.SetDescription(text);
            }
            else
            {
                segment.SetGap(0f);
                segment.SetHeightScale(0f);
                segment.SetWidthFactor(0f);
            }

            // These are cleared on style after the first clone, so wrapped, background and
            // fill-pattern settings apply only to the first word and are not repeated by later
            // flushes.
            style.SetIsWrapped(false);
            style.SetHasBackground(false);
            style.SetFillPattern(null);
            segments.Add(segment);
        }

        return segments;
    }

    /// <summary>
    /// A code page of 0 skips character decoding; the cleanup runs in every case.
    /// </summary>
    public static string Normalize(string text, CodePage2 codePage)
    {
        if (codePage != 0)
        {
            text = TextEscapeHelper.DecodeEncodedChars(text, CodePageHelper.GetCodePageName(codePage));
        }

        text = CleanText(text);
        return text;
    }

    /// <summary>
    /// Compares the first two characters of code with StringTable entries and changes style in
    /// place. It returns true only for the wrap, background and fill-pattern cases, which tells
    /// ParseSegments to emit a segment for them.
    /// </summary>
    private static bool ApplyFormatCode(TextStyle style, string code)
    {
        string prefix = code.Substring(0, Math.Min(code.Length, 2));

        if (prefix == StringTable.GetString(1522679027))
        {
            style.SetIsUnderlined(true);
            return false;
        }

        if (prefix == StringTable.GetString(1522679034))
        {
            style.SetIsUnderlined(false);
            return false;
        }

        if (prefix == StringTable.GetString(1522679021))
        {
            style.SetIsWrapped(true);
            return true;
        }

        if (prefix == StringTable.GetString(1522678996))
        {
            style.SetOffsetX(ParseMeasure(code, style.GetOffsetX(), false));
            return false;
        }

        if (prefix == StringTable.GetString(1522679007))
        {
            style.SetOffsetY(ParseMeasure(code, style.GetOffsetY(), false));
            return false;
        }

        if (prefix == StringTable.GetString(1522678982) || prefix == StringTable.GetString(1522678985))
        {
            ApplyFont(style, code);
            return false;
        }

        if (prefix == StringTable.GetString(1522678960))
        {
            // A StringTable entry is removed from the digits before parsing, and a value that
            // fails to parse leaves the style unchanged; the next branch behaves the same.
            short paletteIndex;
            if (short.TryParse(code.Substring(2).Replace(StringTable.GetString(1522883709), string.Empty), out paletteIndex))
            {
                style.SetOwnerObject(new PaletteIndex(paletteIndex));
            }

            return false;
        }

        if (prefix == StringTable.GetString(1522678971))
        {
            int colorValue;
            if (int.TryParse(code.Substring(2).Replace(StringTable.GetString(1522883709), string.Empty), out colorValue))
            {
                style.SetColorValue(colorValue);
            }

            return false;
        }

        if (prefix == StringTable.GetString(1522678946))
        {
            ApplyParagraphSettings(style, code);
            ApplyAlignment(style, code);
            return false;
        }

        if (prefix == StringTable.GetString(1522678933) || prefix == StringTable.GetString(1522931331))
        {
            style.SetHasBackground(true);
            // The first tab stop, if there is one, becomes the gap and is removed, so the next
            // such code uses the following stop.
            if (style.GetTabStops() != null && style.GetTabStops().Count > 0)
            {
                style.SetGap(style.GetTabStops()[0]);
                style.GetTabStops().RemoveAt(0);
            }

            return true;
        }

        if (prefix == StringTable.GetString(1522678940))
        {
            int colorKind;
            if (int.TryParse(code.Substring(2).Replace(StringTable.GetString(1522883709), string.Empty), out colorKind))
            {
                style.SetBackgroundColor((ColorKind3)colorKind);
            }

            return false;
        }

        if (prefix == StringTable.GetString(1522678919))
        {
            ApplyFillPattern(style, code);
            return true;
        }

        if (prefix == StringTable.GetString(1522678926))
        {
            style.SetLeftMargin(ParseMeasure(code, style.GetLeftMargin(), false));
            return false;
        }

        if (prefix == StringTable.GetString(1522679665))
        {
            // ParseMeasure receives the already converted stored value as current, so a relative
            // value scales that converted number before conversion is applied again.
            style.SetRightMargin((float)GeometryHelper4.DegreesToRadians(ParseMeasure(code, style.GetRightMargin(), false)));
        }

        return false;
    }

    /// <summary>
    /// Tries '^', '/' and '#' in that order and uses the first one that splits the body into
    /// exactly two parts; a^b/c splits on '^' into a and b/c. If no separator gives two parts, the
    /// fill pattern is left as it was.
    /// </summary>
    private static void ApplyFillPattern(TextStyle style, string code)
    {
        char[] separators = { '^', '/', '#' };
        string body = code.Substring(2).Trim(';');

        foreach (char separator in separators)
        {
            string[] parts = body.Split(separator);
            if (parts.Length == 2)
            {
                var label = new LabelInfo();
                label.SetTitle(parts[0]);
                label.SetSubtitle(parts[1]);
                label.SetSeparator(separator);
                style.SetFillPattern(label);
                return;
            }
        }
    }

    /// <summary>
    /// Takes the text between the two-character prefix and the first terminator entry and splits it
    /// on a delimiter entry; the terminator must occur at index 2 or later, or Substring throws.
    /// Each part's first character selects height scale, width factor or tab stops. A tab-stop part
    /// that does not start with the given entry turns it and all later parts into the tab-stop list
    /// and ends the method.
    /// </summary>
    private static void ApplyParagraphSettings(TextStyle style, string code)
    {
        int end = code.IndexOf(StringTable.GetString(1522883709), StringComparison.Ordinal);
        string[] parts = code.Substring(2, end - 2).Split(new[] { StringTable.GetString(1522929999) }, StringSplitOptions.None);

        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string kind = part.Substring(0, 1);

            if (kind == StringTable.GetString(1523047158))
            {
                style.SetHeightScale(ParseMeasure(part.Substring(1), style.GetHeightScale(), true));
                continue;
            }

            if (kind == StringTable.GetString(1523047142))
            {
                style.SetWidthFactor(ParseMeasure(part.Substring(1), style.GetWidthFactor(), true));
                continue;
            }

            if (kind == StringTable.GetString(1523047102))
            {
                if (part.StartsWith(StringTable.GetString(1522679672)))
                {
                    style.SetGap(0f);
                }
                else
                {
                    style.SetTabStops(new List<float>());
                    for (int j = i; j < parts.Length; j++)
                    {
                        style.GetTabStops().Add(ParseMeasure(parts[j].Replace(StringTable.GetString(1523047102), string.Empty), 0f, true));
                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Parts are cut out as in ApplyParagraphSettings. Each recognised part replaces the font
    /// setting, so the last match wins.
    /// </summary>
    private static void ApplyAlignment(TextStyle style, string code)
    {
        int end = code.IndexOf(StringTable.GetString(1522883709), StringComparison.Ordinal);
        string[] parts = code.Substring(2, end - 2).Split(new[] { StringTable.GetString(1522929999) }, StringSplitOptions.None);

        foreach (string part in parts)
        {
            if (part == StringTable.GetString(1522679591) || part == StringTable.GetString(1522679651))
            {
                style.SetFont(FontDescriptor3.Default);
            }
            else if (part == StringTable.GetString(1522679598) || part == StringTable.GetString(1522679637))
            {
                style.SetFont(FontDescriptor3.Right);
            }
            else if (part == StringTable.GetString(1522679569) || part == StringTable.GetString(1522679647))
            {
                style.SetFont(FontDescriptor3.Center);
            }
            else if (part == StringTable.GetString(1522679576) || part == StringTable.GetString(1522679617))
            {
                style.SetFont(FontDescriptor3.Left);
            }
            else if (part == StringTable.GetString(1522679555) || part == StringTable.GetString(1522679627))
            {
                style.SetFont(FontDescriptor3.Justified);
            }
            else if (part == StringTable.GetString(1522679562) || part == StringTable.GetString(1522679613))
            {
                style.SetFont(FontDescriptor3.Distributed);
            }
        }
    }

    /// <summary>
    /// Parses a number using a StringTable entry as the decimal separator. A raw value is parsed
    /// whole; otherwise the two-character prefix is skipped, a relative value also loses two
    /// trailing characters, and ';' is trimmed. \H3; therefore gives 3. A relative result scales
    /// current, so current 10 and parsed 1.5 give 15. A failed parse returns current unchanged.
    /// </summary>
    private static float ParseMeasure(string value, float current, bool isRawValue)
    {
        bool isRelative = value.EndsWith(StringTable.GetString(1522679805));
        var format = new NumberFormatInfo { NumberDecimalSeparator = StringTable.GetString(1522932884) };
        float parsed;

        if (float.TryParse(isRawValue ? value : value.Substring(2, value.Length - (isRelative ? 4 : 2)).TrimEnd(';'), NumberStyles.Float, format, out parsed))
        {
            if (!isRelative)
            {
                return parsed;
            }

            return current * parsed;
        }

        return current;
    }

    private static void ApplyFont(TextStyle style, string code)
    {
        // The code is lowercased, trimmed of ';' and stripped of an entry. The name then runs from
        // index 2 to the first separator entry or the end, and bold or italic is set when its key
        // occurs after index 0.
        code = code.ToLower().TrimEnd(';').Replace(StringTable.GetString(1522679780), string.Empty);
        int end = code.IndexOf(StringTable.GetString(1523054120)) > 0 ? code.IndexOf(StringTable.GetString(1523054120)) : code.Length;
        style.SetLabel(code.Substring(2, end - 2));
        style.SetIsBold(code.IndexOf(StringTable.GetString(1522679785)) > 0);
        style.SetIsItalic(code.IndexOf(StringTable.GetString(1522679763)) > 0);
        style.SetAlignment((int)GetNumericOption(code, StringTable.GetString(1522679749), style.GetAlignment()));
        style.SetLineSpacing((int)GetNumericOption(code, StringTable.GetString(1522679756), style.GetLineSpacing()));
    }

    /// <summary>
    /// The number starts two characters after the key's position and runs to the next separator
    /// entry or the end. Convert.ToInt32 throws FormatException if that text is not an integer. A
    /// key that is absent or at index 0 returns fallback.
    /// </summary>
    private static float GetNumericOption(string code, string key, float fallback)
    {
        int index = code.IndexOf(key);
        if (index > 0)
        {
            index += 2;
            int end = code.IndexOf(StringTable.GetString(1523054120), index);
            if (end < 0)
            {
                end = code.Length;
            }

            return Convert.ToInt32(code.Substring(index, end - index));
        }

        return fallback;
    }

    /// <summary>
    /// Removes a StringTable entry and the control characters, then round-trips through UTF-8,
    /// which replaces unpaired surrogates with U+FFFD. When the encoded form starts with bytes 195
    /// and 162, the first character is swapped for another StringTable entry.
    /// </summary>
    private static string CleanText(string text)
    {
        text = text.Replace(StringTable.GetString(1522679735), string.Empty);
        text = RemoveControlChars(text);
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        text = Encoding.UTF8.GetString(bytes);

        if (bytes.Length > 1 && bytes[0] == 195 && bytes[1] == 162)
        {
            text = StringTable.GetString(1522679743) + text.Remove(0, 1);
        }

        return text;
    }

    private static string RemoveControlChars(string text)
    {
        var builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            // Tabs are kept because ParseSegments treats a tab as a format code.
            if (!char.IsControl(ch) || ch == '\t')
            {
                builder.Append(ch);
            }
        }

        return builder.ToString();
    }
}
