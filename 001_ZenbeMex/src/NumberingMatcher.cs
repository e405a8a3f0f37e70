/// <summary>
/// Tests numbering levels against a FontMatch. A level matches when the match is non-null, the
/// level is non-zero, and its entry is missing or shares the key of the entry from GetEntry().
/// MatchesAnyLevel treats a string's code points as levels and stops at the first match.
/// </summary>
internal static class NumberingMatcher
{
    public static bool MatchesLevel(int level, FontMatch match)
    {
        if (match == null)
            return false;
        if (level == 0)
            return false;
        GlyphEntry entry = match.GetEntries().GetEntry(level);
        return entry == null || entry.GetKey() == match.GetEntries().GetEntry().GetKey();
    }

    public static bool MatchesAnyLevel(string levels, FontMatch match)
    {
        foreach (int level in new CodePointEnumerator(levels))
        {
            if (MatchesLevel(level, match))
                return true;
        }
        return false;
    }

    public static bool HasLevel(int level, FontMatch match)
    {
        return match.ContainsLevel(level);
    }
}
