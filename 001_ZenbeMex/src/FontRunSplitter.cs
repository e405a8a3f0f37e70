using ZenbeMex.Drawing;

/// <summary>
/// Splits text into runs so each character the current font cannot draw gets its own run carrying a
/// substitute glyph name.
/// </summary>
internal sealed class FontRunSplitter
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="fontInfoProvider">Font factory used to look up substitute glyph names.</param>
    internal FontRunSplitter(IFontFactory fontInfoProvider)
    {
        mFontInfoProvider = fontInfoProvider;
    }

    internal ihj[] SplitByScript(string text, ZenbeMex.Font currentFont)
    {
        // An empty result means every character is supported, so the whole text comes back as one
        // run with no substitution.
        int[] splitPoints = FindSplitPoints(text, currentFont);

        // Text splitting is only necessary when split points were found.
        if (splitPoints.Length > 0)
            return SplitAtPoints(text, currentFont, splitPoints);
        else
            return new ihj[] { new ihj(text) };
    }

    private static readonly int[] emptySplitPoints = new int[0];

    /// <summary>
    /// Returns the positions of characters in the text that are not supported by the current font.
    /// </summary>
    private int[] FindSplitPoints(string text, ZenbeMex.Font currentFont)
    {
        // Stays null for fully supported text so the common case allocates nothing and returns the
        // shared empty array.
        IntList set = null; // InitialisedOnlyWhenRequired.
        var lastGroup = ScriptKind.Ascii;

        // Starts with the ASCII font, so the cache is only swapped when a character's script group
        // differs from the previous one.
        GlyphSupportCache glyphCache = GetGlyphCache(lastGroup, currentFont);

        CodePointEnumerator eh = new CodePointEnumerator(text);
        while (eh.MoveNext())
        {
            int ch = eh.Current;
            var @group = GetScriptGroup(ch);
            if (@group != lastGroup)
            {
                glyphCache = GetGlyphCache(@group, currentFont);
                lastGroup = @group;
            }

            if (!glyphCache.IsSupported(ch))
            {
                if (set == null)
                    set = new IntList();

                // Records the position of the current code point, which SplitAtPoints later passes
                // to GetCodePointAt and Substring.
                set.dkxd(eh.eite());
            }
        }

        return (set != null) ? set.dkxm() : emptySplitPoints;
    }

    /// <summary>
    /// Splits text into runs of characters that require the same font or substitual font.
    /// </summary>
    private ihj[] SplitAtPoints(string text, ZenbeMex.Font currentFont, int[] splitPoints)
    {
        int lastSplitPoint = 0;
        RunListBuilder lhm = new RunListBuilder();

        foreach (int point in splitPoints)
        {
            // Push the previous run first. No substitution needed.
            if (point > lastSplitPoint)
            {
                // Emits the supported text between the previous break and this unsupported
                // character as a plain run.
                string materialized1 = text.Substring(lastSplitPoint, point - lastSplitPoint);
                lhm.cthf(materialized1, null);
            }

            var ch = UnicodeHelper2.GetCodePointAt(text, point);

            ScriptKind @group = GetScriptGroup(ch);
            string substituted = GetGlyphCache(@group, currentFont).GetGlyphName(ch, mFontInfoProvider);
            string chString = UnicodeHelper2.CodePointToString(ch);
            lhm.cthf(chString, substituted);

            // Advances by the string length of the code point, which is 2 for a surrogate pair, so
            // the second half is not emitted again.
            lastSplitPoint = point + chString.Length;
        }

        // Push last run, no substitution.
        if (lastSplitPoint < text.Length)
        {
            string materialized2 = text.Substring(lastSplitPoint);
            lhm.cthf(materialized2, null);
        }

        return lhm.cthg();
    }

    /// <summary>
    /// Returns general font category for the specified Unicode character.
    /// </summary>
    private static ScriptKind GetScriptGroup(int ch)
    {
        // Code points above 0xFFFF cannot be narrowed to ushort for ClassifyScript and are always
        // treated as Other.
        if (ch > 0xffff)
            return ScriptKind.Other;
        else
            return DocumentHelpers.ClassifyScript((ushort)ch);
    }

    /// <summary>
    /// Lazily creates and stores a glyph support cache for the specified group.
    /// </summary>
    private GlyphSupportCache GetGlyphCache(ScriptKind @group, ZenbeMex.Font currentFont)
    {
        string name;

        switch (@group)
        {
            case ScriptKind.Ascii:
                name = currentFont.NameAscii;
                break;
            case ScriptKind.ComplexScript:
                name = currentFont.NameBi;
                break;
            case ScriptKind.FarEast:
                name = currentFont.NameFarEast;
                break;
            case ScriptKind.Other:
                name = currentFont.NameOther;
                break;
            default:
                name = currentFont.NameOther;
                break;
        }

        // Caches are keyed by font name, so groups that resolve to the same name share one cache.
        var glyphCache = mGlyphCaches[name];
        if (glyphCache == null)
        {
            glyphCache = new GlyphSupportCache(mFontInfoProvider, name);
            this.mGlyphCaches.cpse(name, glyphCache);
        }
        return glyphCache;
    }

    private readonly IFontFactory mFontInfoProvider;

    private readonly LookupTable2<GlyphSupportCache> mGlyphCaches = new LookupTable2<GlyphSupportCache>(false);
}
