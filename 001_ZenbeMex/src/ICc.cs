/*
 * Pulls a destination and an optional title out of a span's raw text and checks whether a
 * candidate span has a valid destination and title. The syntax is Markdown-style: an
 * angle-bracketed or bare destination, then text quoted with ", ' or (). GetDestination feeds both
 * u and g. The static d, n and IsValid helpers judge raw ranges by index before any node exists.
 */
using System;

internal sealed class ICc : XCf
{
    public ICc() { }

    /// <summary>
    /// Rejects every string and length it is given.
    /// </summary>
    internal override bool UCfiFM(string s, int l) => false;

    internal override bool UCfiFK(UCf b)
    {
        // Whatever c does with b, the call always reports success.
        c(b);
        return true;
    }

    internal override void UCfiFr(wCc b) { }

    internal override fCf UCfiFP() => fCf.LinkDestination;

    internal override ACc UCfiFE() => ACc.Link;

    internal override string UCfiFR()
    {
        // When an ImageDescription part is present, the raw text is hidden and an empty string is
        // returned.
        if (I(fCf.ImageDescription) != null)
            return string.Empty;
        return base.UCfiFR();
    }

    internal string u()
    {
        KN k = new(LCc.i(GetDestination()));
        return k.Y(true);
    }

    /// <summary>
    /// Extracts the title by locating the destination inside the raw text and taking the span that
    /// follows it. Any failed search returns an empty string.
    /// </summary>
    internal string g()
    {
        string s = base.UCfiFR();

        if (HasEmbeddedContent(s))
            return string.Empty;

        int len;

        string hh = GetDestination();
        if (hh.Length == 0)
            return string.Empty;

        int k = s.IndexOf(hh, StringComparison.Ordinal);
        if (k < 0)
            return string.Empty;

        // Keeps the destination's last character at index 0, so the offsets below start from the
        // destination's tail.
        s = s.Substring(k + hh.Length - 1);
        len = s.Length - 1;
        k = LCc.l(s, 0, len);
        if (k == -1)
            return string.Empty;
        k = LCc.z(s, k, len) - 1;
        if (k < 0)
            return string.Empty;
        int n = LCc.l(s, k + 1, len);
        if (n == -1)
            return string.Empty;
        // Drops trailing characters accepted by Y so that len lands on the title's closing
        // delimiter.
        while (LCc.Y(s[len]))
            --len;

        // Substring drops both delimiters: with n = 3 and len = 6 it takes indexes 4 and 5.
        return LCc.r(s.Substring(n + 1, len - n - 1).Replace('\xE00B', '\x000B')).Trim();
    }

    private string GetDestination()
    {
        string s = base.UCfiFR();

        int len = s.Length - 1;

        // Text for which HasEmbeddedContent holds is returned whole, with one fixed string swapped
        // for another.
        if (HasEmbeddedContent(s))
            return s.Replace(YFP.O(-746391169), YFP.O(-746538961));

        int l = LCc.x(s, '<', 0, len);
        int b = l == -1 ? -1 : LCc.x(s, '>', l, len);

        int inner = LCc.l(s, 0, len);

        // The '<' form wins only when the '<' sits at or before the first index that l reports; a
        // later '<' belongs to the title.
        if (l > -1 && b > -1 && l <= inner)
        {
            return s.Substring(l + 1, b - l - 1);
        }

        int n = inner;
        if (n == -1)
            return string.Empty;
        int q = LCc.z(s, n, len) - 1;
        // A z result of 0 or less makes the destination run to the end of the text.
        if (q < 0)
            q = len;

        if (IsAngleBracketed(s, n, q))
        {
            ++n;
            --q;
        }

        return s.Substring(n, q - n + 1);
    }

    /// <summary>
    /// Validates the inclusive range linkStart..linkEnd. A range with nothing found by l is
    /// accepted as empty. Otherwise the destination must be valid, and any text after it must form
    /// a valid title.
    /// </summary>
    internal static bool d(string range, int linkStart, int linkEnd)
    {
        int angleStart = LCc.x(range, '<', linkStart, linkEnd);
        int angleEnd = angleStart == -1 ? -1 : LCc.x(range, '>', angleStart, linkEnd);

        int inner = LCc.l(range, linkStart, linkEnd);
        int linkStartInner = angleStart > -1 && angleEnd > -1 && angleStart <= inner ? angleStart : inner;
        if (linkStartInner == -1)
            return true;
        int linkEndInner = angleStart > -1 && angleEnd > -1 && angleStart <= inner ? angleEnd : LCc.z(range, linkStartInner, linkEnd);
        if (linkEndInner == -1)
            linkEndInner = linkEnd;
        if (!IsValidDestination(range, linkStartInner, linkEndInner))
            return false;

        int txt = LCc.l(range, linkEndInner + 1, linkEnd);
        // A title starting directly after the destination is rejected when z finds nothing in the
        // whole range.
        if (txt == linkEndInner + 1 && LCc.z(range, linkStart, linkEnd) < 0)
            return false;

        if (txt == -1)
            return true;

        if (!IsValidTitle(range, txt, linkEnd))
            return false;

        return true;
    }

    internal static bool n(TCf cf, TCf closer)
    {
        // Both tests use the text strictly between the two delimiters: with A() = 4 and s() = 10,
        // that is indexes 5 to 9.
        return HasEmbeddedContent(cf.R().Substring(cf.A() + 1, closer.s() - 1 - cf.A())) || d(cf.R(), cf.A() + 1, closer.s() - 1);
    }

    private static bool IsValidDestination(string range, int start, int end)
    {
        if (IsAngleBracketed(range, start, end))
        {
            if (LCc.E(range, start + 1, end - 1, new[] { '<', '>' }))
                return false;
            return range.IndexOf('\xE00B', start, end - start) == -1;
        }
        // end is exclusive below, so the loop scans start to end - 1. Spaces and the listed
        // private-use characters are rejected.
        if (range.Length == 0)
            return false;
        if (range[start] == '<')
            return false;
        for (int i = start; i < end; i++)
        {
            char c = range[i];
            if (LCc.T(c))
                return false;
            if (c == ' ')
                return false;
            if (c == '\xE00B')
                return false;
            if (c == '\xE00D' || c == '\xE00A')
                return false;
        }
        return LCc.S(range, start, end, '(', ')');
    }

    private static bool IsValidTitle(string range, int start, int end)
    {
        // Trailing characters accepted by Y are skipped first. If none remain, the range has no
        // title and is accepted.
        for (; end >= 0 && LCc.Y(range[end]); end--)
        {
        }
        int count = end - start + 1;
        if (count < 1)
            return true;
        if (count < 2)
            return false;
        char startChar = range[start];
        if (!IsTitleOpener(startChar))
            return false;

        if (range[end - 1] == '\\')
            return false;
        char endChar = range[end];
        if (!IsTitleCloser(endChar))
            return false;
        // An opening '(' must close with ')', while a quote must close with the same quote. For
        // "a" at 0..2, the opener and closer both match.
        char pairedEndChar = startChar == '(' ? ')' : startChar;
        if (endChar != pairedEndChar)
            return false;
        if (LCc.E(range, start + 1, end - 1, new[] { startChar, endChar }))
            return false;

        return true;
    }

    private static bool IsAngleBracketed(string range, int start, int end)
    {
        // Needs at least two characters and '<' ... '>' at the ends. For "<>", the backslash check
        // looks at the '<' itself.
        if (end - start + 1 < 2)
            return false;
        if (range[end - 1] == '\\')
            return false;
        return range[start] == '<' && range[end] == '>';
    }

    private static bool IsTitleOpener(char c)
    {
        switch (c)
        {
            case '"':
            case '\'':
            case '(':
                return true;
            default:
                return false;
        }
    }

    private static bool IsTitleCloser(char c)
    {
        switch (c)
        {
            case '"':
            case '\'':
            case ')':
                return true;
            default:
                return false;
        }
    }

    private static bool HasEmbeddedContent(string s)
    {
        // Reports true only when CCe.O yields an object whose byte array is non-empty and c7.S
        // accepts it.
        CCe yt = CCe.O(s);
        if (yt != null)
        {
            byte[] yt2 = yt.B();
            if (yt2.Length != 0)
                return c7.S(yt2);
        }
        return false;
    }
}
