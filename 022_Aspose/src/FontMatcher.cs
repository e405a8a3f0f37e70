/*
 * Picks a CodePage and a probe glyph name for a font and a name string. FindSupportedCodePage
 * reads 123 bit flags from four 32-bit words of the font's tables and keeps each set bit as a
 * CodePage. It returns the first page whose character set covers the whole name, or falls back to
 * DetectCodePage, which uses the set of the first character. FindFontNameWithCode maps that page
 * to candidate glyph names and returns the first the font holds, or null.
 */
using System.Collections.Generic;

internal static class FontMatcher
{
    public static string FindFontName(FontFile font, ItemOwner owner, string name)
    {
        CodePage codePage;
        return FindFontNameWithCode(font, owner, name, out codePage);
    }

    public static string FindFontNameWithCode(FontFile font, ItemOwner owner, string name, out CodePage codePage)
    {
        codePage = FindSupportedCodePage(font, name);
        if (codePage == CodePage.Undefined)
        {
            return FindFirstGlyph(font, owner, new string[] { "notdef" });
        }
        switch (codePage)
        {
            case CodePage.Range0:
            case CodePage.Range1:
            case CodePage.Range2:
            case CodePage.Range3:
                {
                    return FindFirstGlyph(font, owner, new string[] { "period" });
                }
            case CodePage.Range15:
                {
                    return FindFirstGlyph(font, owner, new string[] { "less", "uni003C" });
                }
            case CodePage.Range21:
                {
                    return FindFirstGlyph(font, owner, new string[] { "greater", "uni003E" });
                }
            case CodePage.Range24:
                {
                    return FindFirstGlyph(font, owner, new string[] { "multiply" });
                }
            default:
                {
                    return FindFirstGlyph(font, owner, new string[] { "notdef" });
                }
        }
    }

    /// <summary>
    /// Primary looks in the uhr() table and Secondary in arqc(). Any other owner, or a null table,
    /// gives false. A missing glyph name is expected to index to null.
    /// </summary>
    static bool HasGlyph(FontFile font, ItemOwner owner, string glyphName)
    {
        LayerCollection glyph = null;
        if (owner == ItemOwner.Secondary && font.mhh().arqc() != null)
        {
            glyph = font.mhh().arqc().athe()[glyphName];
        }
        if (owner == ItemOwner.Primary && font.mhh().uhr() != null)
        {
            glyph = font.mhh().uhr().athe()[glyphName];
        }
        return glyph != null;
    }

    /// <summary>
    /// Names are tried in array order, so "less" wins over "uni003C" when both exist. Returns null
    /// if none is present.
    /// </summary>
    static string FindFirstGlyph(FontFile font, ItemOwner owner, string[] glyphNames)
    {
        foreach (string glyphName in glyphNames)
        {
            if (HasGlyph(font, owner, glyphName))
                return glyphName;
        }
        return null;
    }

    public static CodePage FindSupportedCodePage(FontFile font, string name)
    {
        // Without the arqu() table there are no flags to read, so the result is always Undefined.
        if (font.mhh().arqu() == null)
            return CodePage.Undefined;

        int bit, word;
        List<CodePage> supported = new List<CodePage>();
        for (bit = 0; bit < 123; bit++)
        {
            // Bit b is read from word b/32 at position b%32. For example, bit 70 falls in word 2
            // at position 6, and bits 96 to 122 all use word 3.
            if (bit < 0x20)
                word = 0;
            else if (bit < 0x40)
                word = 1;
            else if (bit < 0x60)
                word = 2;
            else
                word = 3;
            uint bits = font.mhh().arqu().aqqt()[word];
            if (EqualityHelper.IsBitSet(bits, (ushort)(bit - word * 0x20)))
                supported.Add((CodePage)(byte)bit);
        }
        CodePage result = CodePage.Undefined;
        if (supported.Count != 0)
        {
            // Candidates are tested in ascending bit order, so the lowest set page whose
            // characters cover the name is chosen.
            foreach (CodePage candidate in supported)
            {
                if (IsNameInCodePage(name, candidate))
                {
                    result = candidate;
                    break;
                }
            }
        }
        if (result != CodePage.Undefined)
            return result;
        return DetectCodePage(name);
    }

    public static CodePage GetCodePageFromName(string name)
    {
        return DetectCodePage(name);
    }

    /// <summary>
    /// Each distinct page found among the text's characters is returned once, in ascending CodePage
    /// order as SortedDictionary keeps its keys. An empty text gives an empty array. Characters in
    /// no set count under CharacterSet2.akmm's page.
    /// </summary>
    public static CodePage[] GetCodePages(string text)
    {
        SortedDictionary<CodePage, int> found = new SortedDictionary<CodePage, int>();
        foreach (char ch in text)
        {
            CharacterSet2 set = FindCharacterSet(ch);
            if (!found.ContainsKey(set.akml))
                found.Add(set.akml, 0);
        }
        CodePage[] result = new CodePage[found.Count];
        found.Keys.CopyTo(result, 0);
        return result;
    }

    /// <summary>
    /// Maps probe glyph names back to their pages. "multiply", "notdef" and any other name give
    /// Undefined.
    /// </summary>
    internal static CodePage MapNameToCodePage(string glyphName)
    {
        switch (glyphName)
        {
            case "uni003C":
            case "less":
                return CodePage.Range15;
            case "uni003E":
            case "greater":
                return CodePage.Range21;
            case "period":
                return CodePage.Range0;
            default:
                return CodePage.Undefined;
        }
    }

    /// <summary>
    /// An empty name is never in a page. The first character is checked on its own, and the rest
    /// are checked from index 1.
    /// </summary>
    static bool IsNameInCodePage(string name, CodePage codePage)
    {
        if (name.Length == 0)
            return false;
        CharacterSet2 set = GetCharacterSet(codePage);
        if (!IsCharInSet(name[0], set))
            return false;
        return AreRemainingCharsInSet(name, set);
    }

    static bool AreRemainingCharsInSet(string name, CharacterSet2 set)
    {
        for (int index = 1; index < name.Length; index++)
        {
            if (!IsCharInSet(name[index], set))
                return false;
        }
        return true;
    }

    /// <summary>
    /// A character also passes when CharacterSet2.akmn holds it, so characters from that set are
    /// accepted for every page.
    /// </summary>
    static bool IsCharInSet(char ch, CharacterSet2 set)
    {
        return set.akmv(ch) || IsCommonChar(ch);
    }

    private static CharacterSet2 GetCharacterSet(CodePage codePage)
    {
        // Range21 has no case here and falls to akmm, as every unlisted page does.
        switch (codePage)
        {
            case CodePage.Range0:
                {
                    return (CharacterSet2.akmn);
                }
            case CodePage.Range1:
                {
                    return (CharacterSet2.akmo);
                }
            case CodePage.Range2:
                {
                    return (CharacterSet2.akmp);
                }
            case CodePage.Range3:
                {
                    return (CharacterSet2.akmq);
                }
            case CodePage.Range15:
                {
                    return (CharacterSet2.akmr);
                }
            case CodePage.Range24:
                {
                    return (CharacterSet2.akmt);
                }
            default:
                {
                    return CharacterSet2.akmm;
                }
        }
    }

    /// <summary>
    /// The page comes from the first character's set. For example, if that set is akmo, every later
    /// character must be in akmo or akmn, or the result is Undefined.
    /// </summary>
    private static CodePage DetectCodePage(string name)
    {
        if (name.Length == 0)
            return CodePage.Undefined;
        CharacterSet2 set = FindCharacterSet(name[0]);
        if (!AreRemainingCharsInSet(name, set))
            return CodePage.Undefined;
        return set.akml;
    }
    /// <summary>
    /// Returns the first set in akmu order that holds ch, or akmm when none does.
    /// </summary>
    private static CharacterSet2 FindCharacterSet(char ch)
    {
        foreach (CharacterSet2 set in CharacterSet2.akmu)
        {
            if (set.akmv(ch))
                return set;
        }
        return CharacterSet2.akmm;
    }

    static bool IsCommonChar(char ch)
    {
        return CharacterSet2.akmn.akmv(ch);
    }
}
