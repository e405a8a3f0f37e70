/*
 * Turns formatted multiline text, which holds backslash codes, braces and tabs, into plain text.
 * ToPlainText runs Preprocess, which can decode hex escapes and then normalizes the text.
 * ParseFragments then splits the result into styled word fragments, and ToPlainText joins each
 * fragment's text with markers for stacked text, paragraph breaks and tabs. ParseFragments keeps
 * one mutable style: ApplyFormatCode changes it for each code, and FlushFragments clones it into
 * fragments, so pending text must be flushed before a code changes the style. Braces save and
 * restore the style on a stack. Flags tied to one position, such as paragraph break, tab and
 * stacked text, are cleared after each flush.
 */
using System;
using System.Collections.Generic;
using System.Text;

[TagAttribute]
internal static partial class MTextPlainConverter
{
    /// <summary>
    /// The result is built only from fragment contents, so style changes such as underline or color
    /// do not affect it. A fragment can add its word text, then stacked text, then a newline, then
    /// a tab marker, in that order.
    /// </summary>
    public static string ToPlainText(string text)
    {
        string prepared = MTextPlainConverter.Preprocess(text, CodePage.Default);
        List<TextRunStyle> fragments = MTextPlainConverter.ParseFragments(prepared, new TextRunStyle(), true);
        string result = string.Empty;
        foreach (TextRunStyle fragment in fragments)
        {
            // FlushFragments stores each word through SetFontName, so this appends the word
            // itself; empty fragments that only carry a break or tab add nothing here.
            if (!string.IsNullOrEmpty(fragment.GetFontName()))
            {
                result += fragment.GetFontName();
            }
            if (fragment.GetStackedText() != null)
            {
                // Stacked text is written as the upper part, a separator string, then the lower
                // part.
                result = result + fragment.GetStackedText().GetUpperText() + StringDecoder.DecodeString(312507021) + fragment.GetStackedText().GetLowerText();
            }
            if (fragment.GetIsParagraphBreak())
            {
                // A paragraph break arrives as its own empty-text fragment, flushed after the text
                // that came before the P code, so the newline follows that text.
                result += Environment.NewLine;
            }
            if (fragment.GetIsTab())
            {
                result += StringDecoder.DecodeString(312691584);
            }
        }
        return result;
    }
    /// <summary>
    /// Splits text into one fragment per word, each a clone of the style in force when the word
    /// ended. Plain characters gather in pending, and every code, brace or '%%u' flushes them
    /// first, so each fragment keeps the style that was active while it was typed.
    /// </summary>
    public static List<TextRunStyle> ParseFragments(string text, TextRunStyle baseStyle, bool parseCodes)
    {
        int index;
        string pending;
        List<TextRunStyle> fragments;
        char current;
        Stack<TextRunStyle> styles;
        char next, afterNext;
        int codeEnd;
        // These are the second characters that start a format code after a backslash; a backslash
        // followed by any other character stays literal text.
        List<char> codeLetters = new List<char>
        {
            'L',
            'l',
            'P',
            'H',
            'W',
            'F',
            'f',
            'C',
            'c',
            'p',
            'A',
            'S',
            'T',
            'O',
            'o',
            'Q'
        };
        // Each '{' saves a copy of the current style here, and the matching '}' restores it.
        styles = new Stack<TextRunStyle>();
        fragments = new List<TextRunStyle>();
        pending = string.Empty;
        // Flushing the empty pending text yields exactly one clone of baseStyle, so later edits
        // never touch the caller's object; the call also clears baseStyle's paragraph-break, tab
        // and stacked flags.
        TextRunStyle style = MTextPlainConverter.FlushFragments(baseStyle, ref pending)[0];
        for (index = 0; index < text.Length; index++)
        {
            current = text[index];
            // Clamping to the last index makes next equal the current character at the end of the
            // text, so a trailing backslash sees itself as its successor and is kept literal
            // instead of reading past the end.
            next = text[Math.Min(index + 1, text.Length - 1)];
            // '%%' followed by 'U' or 'u' flushes pending text and then toggles underline, so the
            // text before it keeps the old setting.
            if (current == '%')
            {
                if (next == '%')
                {
                    afterNext = text[Math.Min(index + 2, text.Length - 1)];
                    if (afterNext == 'U' || afterNext == 'u')
                    {
                        if (!string.IsNullOrEmpty(pending))
                        {
                            fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
                        }
                    }
                    if (afterNext == 'U' || afterNext == 'u')
                    {
                        style.SetIsUnderline(!style.GetIsUnderline());
                    }
                }
            }
            if (parseCodes)
            {
                // A code starts at a backslash followed by a code letter, at '^I', or at a tab
                // character. Pending text is flushed first so it keeps the style that was in force
                // before the code.
                if ((current == '\\' && codeLetters.Contains(next)) || (current == '^' && next == 'I' || current == '\t'))
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
                    }
                    // codeEnd is the index of the code's last character. For "\H1.5;x" it is 5,
                    // which gives the code "\H1.5;". For a tab it is the tab's own index.
                    codeEnd = MTextPlainConverter.FindCodeEnd(text, index + 1, new char[]
                    {
                        ';',
                        '\\',
                        '{',
                        '}'
                    });
                    // A negative end abandons the rest of the text.
                    if (codeEnd >= 0)
                    {
                        // When ApplyFormatCode returns true (tab, paragraph break or stacked
                        // text), pending is already empty, so the flush emits one empty-text
                        // fragment that carries that flag.
                        if (MTextPlainConverter.ApplyFormatCode(style, text.Substring(index, codeEnd - index + 1)))
                        {
                            fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
                        }
                        // The loop's increment then resumes at the first character after the code.
                        index = codeEnd;
                        continue;
                    }
                    index = text.Length;
                    continue;
                }
                if (current == '{')
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
                    }
                    // The saved copy comes back at '}', so codes inside the braces stop applying
                    // after the group, while style itself carries on unchanged into the group.
                    styles.Push(style.Clone());
                    continue;
                }
                if (current == '}')
                {
                    if (!string.IsNullOrEmpty(pending))
                    {
                        fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
                    }
                    // An unmatched '}' is dropped and the style stays as it is.
                    if (styles.Count > 0)
                    {
                        style = styles.Pop();
                        continue;
                    }
                    continue;
                }
            }
            // Anything not consumed above, such as unknown backslash sequences, is gathered as
            // literal text.
            pending += current.ToString();
        }
        // Trailing text that is empty or only whitespace produces no fragment, so a final run of
        // spaces is dropped.
        if (!(string.IsNullOrEmpty(pending) || pending.Trim().Length <= 0))
        {
            fragments.AddRange(MTextPlainConverter.FlushFragments(style, ref pending));
        }
        return fragments;
    }
    /// <summary>
    /// Returns the index of a code's last character; start is the index just after the code's first
    /// character. A tab code ends at the tab itself, and P, I, L, l, O and o codes are two
    /// characters long. Any other code runs to the nearest ';' inclusive, or to the character
    /// before the nearest backslash, '{' or '}', or else to the end of the text. For example,
    /// "\C1{x" with start 1 ends at 2, which gives "\C1".
    /// </summary>
    private static int FindCodeEnd(string text, int start, char[] terminators)
    {
        if (text[start - 1] == '\t')
        {
            return start - 1;
        }
        if (new List<char>
        {
            'P',
            'I',
            'L',
            'l',
            'O',
            'o'
        }.Contains(text[start]))
        {
            return start;
        }
        int end = text.Length - 1;
        for (int i = 0; i < terminators.Length; i++)
        {
            // Subtracting one for every terminator except ';' leaves that delimiter to be read
            // next as a new code or brace.
            int position = text.IndexOf(terminators[i], start) - ((i != 0) ? 1 : 0);
            if (position > 0)
            {
                end = Math.Min(end, position);
            }
        }
        return end;
    }
    /// <summary>
    /// Each CJK ideograph becomes a word of its own. Runs of other characters are split on ' ' or
    /// U+3000, and every piece but the last in a run gets a separator string appended, so "ab cd"
    /// gives "ab" with the separator, then "cd".
    /// </summary>
    private static List<string> SplitWords(string text)
    {
        int i, j;
        string[] words;
        List<string> result = new List<string>();
        // TrimEnd with an empty array removes trailing white space, so "ab " yields only "ab".
        text = text.TrimEnd(new char[0]);
        int length;
        char[] separators = new char[]
        {
            ' ',
            '\u3000'
        };
        for (i = 0; i < text.Length; i++)
        {
            int start;
            if (TextEscapeHelper.IsCjkIdeograph(text[i]))
            {
                result.Add(text[i].ToString());
            }
            else
            {
                start = i;
                length = 0;
                for (; i < text.Length; i++)
                {
                    if (TextEscapeHelper.IsCjkIdeograph(text[i]))
                    {
                        // Stepping back lets the outer loop's increment land on the ideograph, so
                        // it is handled as its own word.
                        i--;
                        break;
                    }
                    length++;
                }
                words = text.Substring(start, length).Split(separators);
                for (j = 0; j < words.Length; j++)
                {
                    result.Add((j < words.Length - 1) ? (words[j] + StringDecoder.DecodeString(312691584)) : words[j]);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Turns pending text into clones of style and empties pending. It always returns at least one
    /// fragment, even for empty text. The style's paragraph-break, tab and stacked flags are
    /// cleared after the first clone, so they attach only to the first fragment.
    /// </summary>
    private static List<TextRunStyle> FlushFragments(TextRunStyle style, ref string pending)
    {
        List<TextRunStyle> fragments = new List<TextRunStyle>();
        string text;
        text = TextEscapeHelper.UnescapeHexEntities(pending.Replace(StringDecoder.DecodeString(312958898), StringDecoder.DecodeString(312958795)));
        text = TextEscapeHelper.StripFontTags(text);
        // This is checked before SplitWords trims the end, so the trailing separator can be
        // restored on the last word.
        bool endsWithSpace = text.EndsWith(StringDecoder.DecodeString(312691584));
        pending = string.Empty;
        List<string> words;
        // Text that contains Hebrew stays one fragment and is not split into words.
        if (TextEscapeHelper.ContainsHebrew(text))
        {
            words = new List<string>
            {
                text
            };
        }
        else
        {
            words = MTextPlainConverter.SplitWords(text);
            if (words.Count == 0)
            {
                words.Add(text);
            }
            else if (words.Count == 1)
            {
                // With a single word, the untrimmed text replaces it.
                words[0] = text;
            }
            if (endsWithSpace)
            {
                words[words.Count - 1] += StringDecoder.DecodeString(312691584);
            }
        }
        for (int i = 0; i < words.Count; i++)
        {
            TextRunStyle fragment = style.Clone();
            fragment.SetIsFirstFragment(i == 0);
            // Every word but the last is marked with a trailing space; the last word is marked
            // only when the flushed text ended with the separator.
            fragment.SetHasTrailingSpace(i < words.Count - 1 | endsWithSpace);
            fragment.SetFontName(words[i]);
            // Only the first fragment receives the whole flushed text through SetLanguage and
            // keeps the tab offset, first-line indent and left margin. Later words zero these, so
            // a paragraph indent is applied once.
            if (i == 0)
            {
                fragment.SetLanguage(text);
            }
            else
            {
                fragment.SetTabOffset(0f);
                fragment.SetFirstLineIndent(0f);
                fragment.SetLeftMargin(0f);
            }
            style.SetIsParagraphBreak(false);
            style.SetIsTab(false);
            style.SetStackedText(null);
            fragments.Add(fragment);
        }
        return fragments;
    }
    public static string Preprocess(string text, CodePage codePage)
    {
        // Hex escapes are decoded using the code page's name only for a nonzero code page.
        if (codePage != 0)
        {
            text = TextEscapeHelper.DecodeHexEscapes(text, CodePageInfo.GetCodePageName(codePage));
        }
        text = MTextPlainConverter.Normalize(text);
        return text;
    }
    /// <summary>
    /// Applies one code to style and returns whether the caller must flush a fragment at once. Only
    /// the one-character tab form, the 'I' form, and the P and S codes can return true, since they
    /// mark a position in the text rather than change the style. Codes are matched on their second
    /// character first, then on the full two-character prefix.
    /// </summary>
    private static bool ApplyFormatCode(TextRunStyle style, string code)
    {
        string prefix = code.Substring(0, Math.Min(code.Length, 2));
        if ((prefix.Length == 1 && prefix == StringDecoder.DecodeString(312691227))
            || (prefix.Length == 2 && prefix[1] == 'I' && prefix == StringDecoder.DecodeString(312958761)))
        {
            style.SetIsTab(true);
            // Queued tab stops are used in order: with stops [10, 20], the first tab gets offset
            // 10 and the next gets 20.
            if (style.GetTabStops() != null && style.GetTabStops().Count > 0)
            {
                style.SetTabOffset(style.GetTabStops()[0]);
                style.GetTabStops().RemoveAt(0);
            }
            return true;
        }
        // Any other one-character code has no effect.
        if (prefix.Length != 2)
        {
            return false;
        }
        switch (prefix[1])
        {
            case 'A':
                if (prefix == StringDecoder.DecodeString(312958782))
                {
                    int alignment;
                    // The number after the prefix is parsed with a marker string removed. A failed
                    // parse leaves the style unchanged, and the integer is cast to ColorIndex as
                    // given.
                    if (int.TryParse(code.Substring(2).Replace(StringDecoder.DecodeString(312476018), string.Empty), out alignment))
                    {
                        style.SetVerticalAlignment(new ColorIndex?((ColorIndex)alignment));
                    }
                }
                return false;
            case 'C':
                if (prefix == StringDecoder.DecodeString(312958722))
                {
                    short colorIndex;
                    // Values outside the short range fail to parse and are ignored.
                    if (short.TryParse(code.Substring(2).Replace(StringDecoder.DecodeString(312476018), string.Empty), out colorIndex))
                    {
                        style.SetRun(new PaletteColor(colorIndex));
                    }
                }
                return false;
            case 'F':
                if (prefix == StringDecoder.DecodeString(312958733))
                {
                    MTextPlainConverter.ApplyFont(style, code);
                }
                return false;
            case 'H':
                if (prefix == StringDecoder.DecodeString(312958822))
                {
                    // The whole code is passed to ParseValue, which strips the prefix and accepts
                    // an optional factor suffix.
                    style.SetLeft(MTextPlainConverter.ParseValue(code, style.GetLeft(), false));
                }
                return false;
            case 'L':
                if (prefix == StringDecoder.DecodeString(312958787))
                {
                    style.SetIsUnderline(true);
                }
                return false;
            case 'P':
                if (prefix == StringDecoder.DecodeString(312958801))
                {
                    style.SetIsParagraphBreak(true);
                    // Returning true makes ParseFragments emit the break as a fragment of its own.
                    return true;
                }
                return false;
            case 'Q':
                if (prefix == StringDecoder.DecodeString(312958661))
                {
                    style.SetObliqueAngle((float)GeometryHelpers2.ToRadians(MTextPlainConverter.ParseValue(code, style.GetObliqueAngle(), false)));
                }
                return false;
            case 'S':
                if (prefix == StringDecoder.DecodeString(312958775))
                {
                    MTextPlainConverter.ApplyStackedText(style, code);
                    // Stacked text must be flushed at once so it attaches to one fragment and is
                    // then cleared from the style.
                    return true;
                }
                return false;
            case 'T':
                if (prefix == StringDecoder.DecodeString(312958668))
                {
                    style.SetTracking(MTextPlainConverter.ParseValue(code, style.GetTracking(), false));
                }
                return false;
            case 'W':
                if (prefix == StringDecoder.DecodeString(312958847))
                {
                    style.SetTop(MTextPlainConverter.ParseValue(code, style.GetTop(), false));
                }
                return false;
            case 'l':
                if (prefix == StringDecoder.DecodeString(312958808))
                {
                    style.SetIsUnderline(false);
                }
                return false;
            case 'f':
                if (prefix == StringDecoder.DecodeString(312958836))
                {
                    MTextPlainConverter.ApplyFont(style, code);
                }
                return false;
            case 'c':
                if (prefix == StringDecoder.DecodeString(312958747))
                {
                    int argb;
                    // The value is parsed as a signed int, so a value above int.MaxValue fails and
                    // leaves the color unchanged.
                    if (int.TryParse(code.Substring(2).Replace(StringDecoder.DecodeString(312476018), string.Empty), out argb))
                    {
                        style.SetColorArgb(new int?(argb));
                    }
                }
                return false;
            case 'p':
                if (prefix == StringDecoder.DecodeString(312958736))
                {
                    // Indents and justification are read from the same code independently.
                    MTextPlainConverter.ApplyParagraphIndents(style, code);
                    MTextPlainConverter.ApplyParagraphJustification(style, code);
                }
                return false;
            // Codes with no case here, such as O and o, are consumed with no effect.
            default:
                return false;
        }
    }
    /// <summary>
    /// Reads the slice between the prefix and the terminator string and splits it into parts. Each
    /// part's first character selects first-line indent, left margin or tab stops, parsed as plain
    /// numbers. A tab-stop part that does not start with the reset marker ends the scan: it and
    /// every later part become a new stop list that replaces any earlier one. A part with the reset
    /// marker only sets the tab offset to 0.
    /// </summary>
    private static void ApplyParagraphIndents(TextRunStyle style, string code)
    {
        int end = code.IndexOf(StringDecoder.DecodeString(312476018), StringComparison.Ordinal);
        string[] parts = code.Substring(2, end - 2).Split(new string[1]
        {
            StringDecoder.DecodeString(312692183)
        }, StringSplitOptions.None);
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            string key = part.Substring(0, 1);
            if (key == StringDecoder.DecodeString(312641273))
            {
                style.SetFirstLineIndent(MTextPlainConverter.ParseValue(part.Substring(1), style.GetFirstLineIndent(), true));
            }
            else if (key == StringDecoder.DecodeString(312641161))
            {
                style.SetLeftMargin(MTextPlainConverter.ParseValue(part.Substring(1), style.GetLeftMargin(), true));
            }
            else if (key == StringDecoder.DecodeString(312641201))
            {
                if (part.StartsWith(StringDecoder.DecodeString(312958682)))
                {
                    style.SetTabOffset(0f);
                    continue;
                }
                style.SetTabStops(new List<float>());
                for (int j = i; j < parts.Length; j++)
                {
                    // Each remaining part has the tab key removed and is parsed as a number; a
                    // part that fails to parse becomes 0.
                    style.GetTabStops().Add(MTextPlainConverter.ParseValue(parts[j].Replace(StringDecoder.DecodeString(312641201), string.Empty), 0f, true));
                }
                return;
            }
        }
    }
    /// <summary>
    /// Checks each part of the same slice that ApplyParagraphIndents uses against two- and
    /// three-character justification forms, keyed on the last character. A later match overrides an
    /// earlier one, and unmatched parts are ignored.
    /// </summary>
    private static void ApplyParagraphJustification(TextRunStyle style, string code)
    {
        int end = code.IndexOf(StringDecoder.DecodeString(312476018), StringComparison.Ordinal);
        string[] parts = code.Substring(2, end - 2).Split(new string[1]
        {
            StringDecoder.DecodeString(312692183)
        }, StringSplitOptions.None);
        foreach (string text in parts)
        {
            if (text == null)
            {
                continue;
            }
            switch (text.Length)
            {
                case 2:
                    switch (text[1])
                    {
                        case '*':
                            if (text == StringDecoder.DecodeString(312958615))
                            {
                                style.SetEffects(Justification2.Default);
                            }
                            break;
                        case 'r':
                            if (text == StringDecoder.DecodeString(312958636))
                            {
                                style.SetEffects(Justification2.Right);
                            }
                            break;
                        case 'c':
                            if (text == StringDecoder.DecodeString(312958629))
                            {
                                style.SetEffects(Justification2.Center);
                            }
                            break;
                        case 'l':
                            if (text == StringDecoder.DecodeString(312958650))
                            {
                                style.SetEffects(Justification2.Left);
                            }
                            break;
                        case 'j':
                            if (text == StringDecoder.DecodeString(312958643))
                            {
                                style.SetEffects(Justification2.Justify);
                            }
                            break;
                        case 'd':
                            if (text == StringDecoder.DecodeString(312958536))
                            {
                                style.SetEffects(Justification2.Distribute);
                            }
                            break;
                    }
                    break;
                case 3:
                    switch (text[2])
                    {
                        case '*':
                            if (text == StringDecoder.DecodeString(312958675))
                            {
                                style.SetEffects(Justification2.Default);
                            }
                            break;
                        case 'r':
                            if (text == StringDecoder.DecodeString(312958697))
                            {
                                style.SetEffects(Justification2.Right);
                            }
                            break;
                        case 'c':
                            if (text == StringDecoder.DecodeString(312958719))
                            {
                                style.SetEffects(Justification2.Center);
                            }
                            break;
                        case 'l':
                            if (text == StringDecoder.DecodeString(312958709))
                            {
                                style.SetEffects(Justification2.Left);
                            }
                            break;
                        case 'j':
                            if (text == StringDecoder.DecodeString(312958603))
                            {
                                style.SetEffects(Justification2.Justify);
                            }
                            break;
                        case 'd':
                            if (text == StringDecoder.DecodeString(312958593))
                            {
                                style.SetEffects(Justification2.Distribute);
                            }
                            break;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// For codes, the number follows the two-character prefix, without a closing ';', or without
    /// the two characters of the factor suffix when it is present. "\H1.5;" and "\H1.5" both yield
    /// 1.5. With the factor suffix the result scales current, so current 2 and value 1.5 give 3.
    /// A parse failure returns current.
    /// </summary>
    private static float ParseValue(string text, float current, bool isPlainNumber)
    {
        bool isFactor = text.EndsWith(StringDecoder.DecodeString(312958529));
        float value;
        // A fixed decimal separator from StringDecoder keeps parsing independent of the thread
        // culture. In plain-number mode the whole text is parsed, with no prefix removed.
        if (!float.TryParse(isPlainNumber ? text : text.Substring(2, text.Length - (isFactor ? 4 : 2)).TrimEnd(';'), System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = StringDecoder.DecodeString(312690100)
        }, out value))
        {
            return current;
        }
        if (!isFactor)
        {
            return value;
        }
        return current * value;
    }
    /// <summary>
    /// Lowercases the code, drops ';' and a marker string, and takes the name from after the prefix
    /// up to the first delimiter, or to the end. Bold and italic are true only when their markers
    /// appear after position 0, so an absent marker resets them to false. The two numeric options
    /// keep their current values when missing.
    /// </summary>
    private static void ApplyFont(TextRunStyle style, string code)
    {
        code = code.ToLower().TrimEnd(';').Replace(StringDecoder.DecodeString(312958550), string.Empty);
        int end = ((code.IndexOf(StringDecoder.DecodeString(312650463)) <= 0) ? code.Length : code.IndexOf(StringDecoder.DecodeString(312650463)));
        style.SetText(code.Substring(2, end - 2));
        style.SetIsBold(code.IndexOf(StringDecoder.DecodeString(312958573)) > 0);
        style.SetIsItalic(code.IndexOf(StringDecoder.DecodeString(312958563)) > 0);
        style.SetAlignment((int)MTextPlainConverter.ReadIntOption(code, StringDecoder.DecodeString(312958585), style.GetAlignment()));
        style.SetIndent((int)MTextPlainConverter.ReadIntOption(code, StringDecoder.DecodeString(312958478), style.GetIndent()));
    }
    /// <summary>
    /// Reads from two characters past key's position up to the next delimiter or the end. Current
    /// is returned only when key is absent or at position 0, and a slice that is not an integer
    /// makes Convert.ToInt32 throw FormatException.
    /// </summary>
    private static float ReadIntOption(string text, string key, float current)
    {
        int start = text.IndexOf(key);
        if (start > 0)
        {
            start += 2;
            int end = text.IndexOf(StringDecoder.DecodeString(312650463), start);
            if (end < 0)
            {
                end = text.Length;
            }
            return Convert.ToInt32(text.Substring(start, end - start));
        }
        return current;
    }
    /// <summary>
    /// Removes a marker string and control characters, then round-trips the text through UTF-8,
    /// which replaces unpaired surrogates with U+FFFD.
    /// </summary>
    private static string Normalize(string text)
    {
        text = text.Replace(StringDecoder.DecodeString(312958471), string.Empty);
        text = MTextPlainConverter.RemoveControlChars(text);
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        text = Encoding.UTF8.GetString(bytes);
        // When the UTF-8 bytes begin with 195 and 162, the first character is replaced by a
        // decoded string.
        if (bytes.Length > 1)
        {
            if (bytes[0] == 195 && bytes[1] == 162)
            {
                text = StringDecoder.DecodeString(312958495) + text.Remove(0, 1);
            }
        }
        return text;
    }
    /// <summary>
    /// Tabs are kept because ParseFragments treats them as codes. Other control characters,
    /// including CR and LF, are dropped, so only P codes produce line breaks in the output.
    /// </summary>
    private static string RemoveControlChars(string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char current = text[i];
            if (!char.IsControl(current) || current == '\t')
            {
                builder.Append(current);
            }
        }
        return builder.ToString();
    }
}
