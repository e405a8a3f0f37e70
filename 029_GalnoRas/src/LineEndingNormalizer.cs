using System;
using System.Text;

internal static class LineEndingNormalizer
{
    /// <summary>
    /// Converts the platform newline sequence, a lone CR and a form feed into a single '\n', and
    /// replaces NUL with U+FFFD. A null text throws when Length is read.
    /// </summary>
    internal static StringCursor NormalizeText(string text)
    {
        StringBuilder builder = StringBuilderPool.RentBuilderWithCapacity(text.Length);
        string newLine = Environment.NewLine;
        int index = 0;
        while (index < text.Length)
        {
            char c = text[index];
            // On a two-character newline platform only the full pair collapses. A lone CR is
            // handled by the later branch.
            if (newLine.Length == 2 && c == newLine[0] && index < text.Length - 1 && text[index + 1] == newLine[1])
            {
                builder.Append('\n');
                index += 2;
            }
            else if (newLine.Length == 1 && c == newLine[0])
            {
                builder.Append('\n');
                index++;
            }
            else if (c == '\r' || c == '\f')
            {
                builder.Append('\n');
                index += (c == '\r' && index < text.Length - 1 && text[index + 1] == '\n') ? 2 : 1;
            }
            else if (c == '\0')
            {
                builder.Append('\uFFFD');
                index++;
            }
            else if (c == '/' && index < text.Length - 1 && text[index + 1] == '*')
            {
                // Searching starts after the opening pair, so its own characters cannot close the
                // comment.
                int commentEnd = text.IndexOf(StringTable.Lookup(678506814), index + 2, StringComparison.Ordinal);
                if (commentEnd < 0)
                {
                    // An unterminated comment drops all remaining text.
                    break;
                }
                // Comments are removed without leaving a space, so text on either side joins
                // directly.
                index = commentEnd + 2;
            }
            else
            {
                builder.Append(c);
                index++;
            }
        }
        return new StringCursor(StringBuilderPool.ReturnBuilder(builder));
    }
}
