using System;
using System.Linq;

internal static class TextNormalizer
{
    internal static TextSource2 NormalizeText(string a)
    {
        var b = StringBuilderPool2.Rent(a.Length);

        for (var c = 0; c < a.Length;)
        {
            var n = a[c];

            // Normalize Windows newline
            if (Environment.NewLine.Length == 2)
            {
                // The bounds check keeps a[c + 1] inside the string; a first character not
                // followed by the second falls through to the checks below.
                if (n == Environment.NewLine[0] && c < a.Length - 1)
                {
                    if (a[c + 1] == Environment.NewLine[1])
                    {
                        b.Append('\n');
                        c += 2;
                        continue;
                    }
                }
            }

            // Normalize other newlines
            if (Environment.NewLine.Length == 1 && n == Environment.NewLine[0])
            {
                b.Append('\n');
                c += 1;
            }

            // Replace carriage returns & form feeds
            else if (n == '\r' || n == '\f')
            {
                b.Append('\n');
                // A "\r\n" pair not caught above advances by two, so it yields one newline.
                c += (n == '\r' && c < a.Length - 1 && a[c + 1] == '\n') ? 2 : 1;
            }

            // Replace null chars
            else if (n == '\0')
            {
                b.Append('�');
                c += 1;
            }

            // Exclude comments
            else if (n == '/' && c < a.Length - 1 && a[c + 1] == '*')
            {
                var o = a.IndexOf("*/", c + 2, StringComparison.Ordinal);
                // An unclosed comment drops the rest of the text.
                if (o < 0)
                    break;
                c = o + 2;
            }

            // Include everything else
            else
            {
                b.Append(n);
                c += 1;
            }

        }
        var d = StringBuilderPool2.Return(b);
        return new TextSource2(d);
    }
}
