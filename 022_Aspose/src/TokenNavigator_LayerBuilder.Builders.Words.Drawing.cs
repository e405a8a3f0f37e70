/*
 * Static helpers for walking a token tree. GetTokenAt indexes into a dix or bac container, and
 * FindNextToken moves to the following token through the aowa, aovw, aowb and aovx links. In
 * GetTokenAt an out-of-range index or an unsupported container returns null, unless flags are
 * present and enabled, in which case it throws JsonException.
 */
using System;
using System.Globalization;

internal abstract class TokenNavigator
{
    protected TokenNavigator()
    {
    }

    protected static EnumerationItem GetTokenAt(EnumerationItem current, FlagHolder flags, int c)
    {
        dix currentArray = current as dix;
        if (currentArray != null)
        {
            if (currentArray.Count <= c)
            {
                // A null flags holder counts as disabled, because the null-conditional yields
                // null, which is not true.
                if (flags?.Enabled() == true)
                {
                    throw new Newtonsoft.Json.JsonException(KeyComparisons.pyr(StringTable.DecodeString(2109225722), CultureInfo.InvariantCulture, c));
                }
                return null;
            }
            return currentArray[c];
        }
        bac currentConstructor = current as bac;
        if (currentConstructor != null)
        {
            if (currentConstructor.Count <= c)
            {
                if (flags?.Enabled() == true)
                {
                    throw new Newtonsoft.Json.JsonException(KeyComparisons.pyr(StringTable.DecodeString(2109225476), CultureInfo.InvariantCulture, c));
                }
                return null;
            }
            return currentConstructor[c];
        }
        if (flags?.Enabled() == true)
        {
            throw new Newtonsoft.Json.JsonException(KeyComparisons.pyr(StringTable.DecodeString(2109225560), CultureInfo.InvariantCulture, c, current.GetType().Name));
        }
        return null;
    }

    protected static EnumerationItem FindNextToken(EnumerationItem root, EnumerationItem parent, EnumerationItem c)
    {
        if (parent != null && parent.lic())
        {
            c = parent.aowa;
            return c;
        }

        // Climbs through aovw while c is its aovw's aowb, stopping at root; ending at root or null
        // means there is no next token.
        while (c != null && c != root && c == c.aovw.aowb)
        {
            c = c.aovw;
        }

        if (c == null || c == root)
        {
            return null;
        }

        c = c.aovx;
        return c;
    }
}
