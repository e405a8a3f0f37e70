/*
 * Escapes text for HTML. The four markup characters become looked-up replacement strings,
 * characters above 159 become decimal numeric references, and a surrogate pair becomes one
 * reference for its combined code point. Three Replace calls then rewrite looked-up sequences in
 * the escaped result. A null input returns null.
 */
using System.Globalization;
using System.Text;

internal static class HtmlTextEncoder2
{
    public static string EncodeHtmlText(string a)
    {
        if (a == null)
        {
            return null;
        }

        // The initial capacity is only the input length; the builder grows as escapes lengthen the
        // text.
        StringBuilder x = new(a.Length);
        for (int y = a.Length, s = 0; s < y; s++)
        {
            switch (a[s])
            {
                case '<':
                    x.Append(StringTable.Lookup(678673555));
                    continue;

                case '>':
                    x.Append(StringTable.Lookup(678673640));
                    continue;

                case '"':
                    x.Append(StringTable.Lookup(678655846));
                    continue;

                case '&':
                    x.Append(StringTable.Lookup(678674390));
                    continue;
            }

            // Characters above 159 become decimal numeric references built from the code point;
            // 160 becomes the reference prefix, then "160;". Characters up to 159 are copied
            // unchanged.
            if (a[s] > 159)
            {
                x.Append(StringTable.Lookup(678671538));
                // A valid pair is written as one code point and s skips its low half, so U+1F600
                // becomes 128512.
                if (char.IsSurrogatePair(a, s))
                {
                    x.Append(char.ConvertToUtf32(a[s], a[s + 1]).ToString(provider: CultureInfo.InvariantCulture));
                    s++;
                }
                else
                {
                    // A lone surrogate or any other character is written as its UTF-16 value.
                    x.Append(((int)a[s]).ToString(provider: CultureInfo.InvariantCulture));
                }
                x.Append(';');
            }
            else
            {
                x.Append(a[s]);
            }
        }

        // The replacements run in sequence on the escaped text, so each later one sees the output
        // of the one before it.
        return x.ToString().Replace(StringTable.Lookup(678671134), StringTable.Lookup(678671497))
            .Replace(StringTable.Lookup(678452956), StringTable.Lookup(678671497)).Replace(StringTable.Lookup(678452948), StringTable.Lookup(678671497));
    }
}
