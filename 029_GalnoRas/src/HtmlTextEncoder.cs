/*
 * Converts plain text into markup-ready text. EscapeHtml replaces carriage returns, angle
 * brackets, ampersands, tabs and runs of spaces with string-table entries. LinkifyText finds
 * occurrences of two table strings, extends each into a link over allowed characters, and wraps
 * every link in a formatted element. Both return the input unchanged when there is nothing to
 * replace, and both build output in StringBuilders from StringBuilderPool.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class HtmlTextEncoder
{
    internal static string EscapeHtml(string text)
    {
        // Empty input returns the same instance; null input reaches text.Length and throws
        // NullReferenceException.
        if (text == string.Empty)
        {
            return text;
        }

        var sb = StringBuilderPool.RentBuilderWithCapacity(text.Length);

        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];

            if (ch == '\r')
            {
                // A CR-LF pair is consumed as one break, so a lone CR and a CR-LF pair each
                // produce a single table entry.
                if (i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }

                sb.Append(StringTable.Lookup(678670985));
            }
            else if (ch == '<')
            {
                sb.Append(StringTable.Lookup(678673555));
            }
            else if (ch == '>')
            {
                sb.Append(StringTable.Lookup(678673640));
            }
            else if (ch == '&')
            {
                sb.Append(StringTable.Lookup(678674390));
            }
            else if (ch == '\t')
            {
                sb.Append(StringTable.Lookup(678670981));
            }
            else if (char.IsWhiteSpace(ch))
            {
                // Any whitespace not matched above, including a lone LF, starts here; as the final
                // character it is copied unchanged.
                if (i == text.Length - 1)
                {
                    sb.Append(ch);
                }
                else
                {
                    int spaceCount = 1;
                    int nextIdx;

                    // Only ' ' characters extend the run, while its first character can be any
                    // whitespace; spaceCount includes that first character.
                    for (nextIdx = i + 1; nextIdx < text.Length; nextIdx++)
                    {
                        if (text[nextIdx] != ' ')
                        {
                            break;
                        }

                        spaceCount++;
                    }

                    // Leaving i on the last character of the run lets the loop's i++ land on the
                    // next character. A run reaching the end sets i to the length, which ends the
                    // loop.
                    if (nextIdx == text.Length)
                    {
                        i = nextIdx;
                    }
                    else
                    {
                        i = nextIdx - 1;
                    }

                    // A run of n characters becomes n-1 table entries followed by one plain space.
                    // For "a   b", the three spaces yield two entries and a space, and i then
                    // moves on to b.
                    if (spaceCount == 1)
                    {
                        sb.Append(' ');
                    }
                    else
                    {
                        for (int j = 1; j < spaceCount; j++)
                        {
                            sb.Append(StringTable.Lookup(678671082));
                        }

                        sb.Append(' ');
                    }
                }
            }
            else
            {
                sb.Append(ch);
            }
        }

        return StringBuilderPool.ReturnBuilder(sb);
    }

    internal static string LinkifyText(string text, QuoteStyle style)
    {
        int charIdx;
        // Both table strings are searched case-insensitively, and the matches are sorted so that
        // each one can be bounded by the start of the next.
        List<StringSlice> matches = TextFlow.FindAll(text, StringComparison.OrdinalIgnoreCase, new string[] { StringTable.Lookup(678642064), StringTable.Lookup(678642146) });

        if (matches.Count == 0)
        {
            return text;
        }

        matches.Sort();

        int i;
        StringSlice position;
        var detected = new List<StringSlice>(matches.Count);
        int linkLength, chIdx;
        bool isLinkChar;
        StringBuilder sb;
        int lastIdx;

        for (i = 0; i < matches.Count; i++)
        {
            StringSlice match = matches[i];

            // The scan for a link stops one character before the next match, or at the last
            // character, so a link never overlaps the following match.
            int nextTagPos = i == matches.Count - 1 ? text.Length - 1 : matches[i + 1].GetStart() - 1;

            linkLength = 0;
            charIdx = match.GetEnd() + 1;

            // The link spans from the match start through the last link character, and a non-link
            // character right after the match yields no link. For a match ending at 10, followed
            // by link characters 11 to 15 and then a space, the link ends at 15.
            while (charIdx <= nextTagPos)
            {
                isLinkChar = IsLinkChar(text[charIdx]);

                if (isLinkChar && charIdx == nextTagPos)
                {
                    var link = StringSlice.CreateBetween(text, match.GetStart(), charIdx);
                    detected.Add(link);
                    break;
                }

                if (!isLinkChar || charIdx >= nextTagPos)
                {
                    if (!isLinkChar && linkLength > 0)
                    {
                        var link = StringSlice.CreateBetween(text, match.GetStart(), charIdx - 1);
                        detected.Add(link);
                        break;
                    }
                    else if (!isLinkChar && linkLength == 0)
                    {
                        break;
                    }
                    else
                    {
                        throw new InvalidOperationException(StringTable.Lookup(678672488));
                    }
                }

                charIdx++;
                linkLength++;
            }
        }

        if (detected.Count == 0)
        {
            return text;
        }

        sb = StringBuilderPool.RentBuilderWithCapacity(text.Length);
        lastIdx = 0;

        for (chIdx = 0; chIdx < detected.Count; chIdx++)
        {
            position = detected[chIdx];

            // Text before each link, starting after the previous link, is copied through
            // TextFlow.ExtractRange. Slice ends are inclusive, hence the +1 when lastIdx moves
            // past a link.
            if (position.GetStart() > 0 && lastIdx < position.GetStart())
            {
                sb.Append(TextFlow.ExtractRange(text, lastIdx, position.GetStart(), true, false, true));
            }

            // Each link's text goes to both Target and RemoveAttribute, and the element is
            // formatted with settings whose page filter is the given style.
            var element = new InteractiveElement();
            element.Target(position.Substring());
            element.Kind(StyleKeyword.KeywordOne);
            element.RemoveAttribute(position.Substring());

            var renderOptions = new RenderOptions();
            var settings = new RenderSettings();
            settings.SetPageFilter(style);
            renderOptions.SetLayout(settings);

            var s = element.Format(renderOptions);
            sb.Append(s);

            lastIdx = position.GetEnd() + 1;
        }

        if (lastIdx < text.Length)
        {
            StringBuilderHelper.AppendSuffix(sb, text, lastIdx);
        }

        return sb.ToString();
    }

    private static bool IsLinkChar(char ch)
    {
        // A character counts as part of a link only if it occurs in this table string.
        return StringTable.Lookup(678674365).IndexOf(ch) >= 0;
    }
}
