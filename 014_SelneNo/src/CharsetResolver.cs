/*
 * Picks a script for a text string, then a script-specific name that exists in one of a font's two
 * lookup tables. LookupCode first tries the scripts flagged in the font's OS/2 Unicode-range bits,
 * then falls back to judging the characters alone. ResolveSymbol maps the chosen script to an
 * ordered list of candidate names and returns the first one that HasEntry finds in the requested
 * table. Basic Latin characters are accepted inside every script, so Latin digits or spaces after
 * the first character do not break a match.
 */
using System.Collections.Generic;

internal static class CharsetResolver
{
    /// <summary>
    /// Runs the same lookup as ResolveSymbol for callers that need only the name and not the
    /// detected code.
    /// </summary>
    public static string ResolveFirstMatch(FontFile5 codecParameters, IParseHandle index, string mnemonic)
    {
        CharCode dummy;
        return ResolveSymbol(codecParameters, index, mnemonic, out dummy);
    }

    public static string ResolveSymbol(FontFile5 codecParameters, IParseHandle index, string mnemonic, out CharCode dummy)
    {
        // The detected code is reported through the out parameter even when no candidate is found
        // and null is returned.
        dummy = LookupCode(codecParameters, mnemonic);

        if (dummy == CharCode.Unknown)
        {
            return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312505632) });
        }

        switch (dummy)
        {
            case CharCode.BasicLatin:
            case CharCode.Latin1Supplement:
            case CharCode.LatinExtendedA:
            case CharCode.LatinExtendedB:
                return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312505655) });
            case CharCode.Devanagari:
                // Candidates are tried in array order, so the second name is used only when the
                // first is missing from the table.
                return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312505546), StringDecoder.DecodeString(312505537) });
            case CharCode.Telugu:
                return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312505556), StringDecoder.DecodeString(312505579) });
            case CharCode.Thai:
                return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312717502) });
        }
        // Codes without a case of their own get the same fallback candidate as Unknown.
        return FindFirstAvailable(codecParameters, index, new string[] { StringDecoder.DecodeString(312505632) });
    }

    /// <summary>
    /// An entry counts as present when the lookup in the chosen table yields a non-null value; a
    /// missing table, or an index other than Primary or Secondary, gives false.
    /// </summary>
    private static bool HasEntry(FontFile5 codecParameters, IParseHandle index, string mnemonic)
    {
        NamedItemCollection2 arry = null;

        if (index == IParseHandle.Secondary)
        {
            if (codecParameters.GetTables().GetSecondarySet() != null)
            {
                arry = codecParameters.GetTables().GetSecondarySet().GetEntries()[mnemonic];
            }
        }

        if (index == IParseHandle.Primary && codecParameters.GetTables().GetPrimarySet() != null)
        {
            arry = codecParameters.GetTables().GetPrimarySet().GetEntries()[mnemonic];
        }
        return arry != null;
    }

    private static string FindFirstAvailable(FontFile5 codecParameters, IParseHandle index, string[] alternates)
    {
        foreach (string alternate in alternates)
        {
            if (HasEntry(codecParameters, index, alternate))
            {
                return alternate;
            }
        }
        return null;
    }

    public static CharCode LookupCode(FontFile5 codecParameters, string unicodeValue)
    {
        if (codecParameters.GetTables().GetOs2Table() == null)
        {
            return CharCode.Unknown;
        }

        int i;
        int j;
        List<CharCode> supuscase = new List<CharCode>();
        // Each enum value i is tested against bit i of the OS/2 Unicode-range words, where word j
        // covers bits 32j to 32j+31; for example, i = 70 reads word 2, bit 6.
        for (i = 0; i < (int)CharCode.Unknown; i++)
        {
            if (i < 32)
            {
                j = 0;
            }
            else if (i < 64)
            {
                j = 1;
            }
            else if (i < 96)
            {
                j = 2;
            }
            else
            {
                j = 3;
            }
            uint value = codecParameters.GetTables().GetOs2Table().GetUnicodeRanges()[j];
            if (GlyphChecks.IsBitSet(value, (ushort)(i - j * 32)))
            {
                // Supported codes are collected in ascending enum order, and the first one whose
                // range accepts the whole string wins. Basic Latin characters pass every range, so
                // a string made only of Basic Latin characters matches whichever supported code
                // comes first.
                supuscase.Add((CharCode)i);
            }
        }
        CharCode foundGlyph = CharCode.Unknown;
        if (supuscase.Count != 0)
        {
            foreach (CharCode possibleGlyph in supuscase)
            {
                if (MatchesRange(unicodeValue, possibleGlyph))
                {
                    foundGlyph = possibleGlyph;
                    break;
                }
            }
        }
        if (foundGlyph != CharCode.Unknown)
        {
            return foundGlyph;
        }
        // When none of the flagged ranges accepts the string, the script is judged from the
        // characters alone.
        return DetectCode(unicodeValue);
    }

    public static CharCode ParseFirstCode(string unicodeValue)
    {
        return DetectCode(unicodeValue);
    }

    public static CharCode[] GetCodes(string unicodeString)
    {
        // The sorted dictionary drops duplicate scripts and returns them in enum order; its values
        // are unused. Characters outside every known range add the Undefined range's script id.
        SortedDictionary<CharCode, int> glyphs = new SortedDictionary<CharCode, int>();
        int i;
        for (i = 0; i < unicodeString.Length; i++)
        {
            char ch = unicodeString[i];
            UnicodeBlockRange ecp = FindRange(ch);
            if (!glyphs.ContainsKey(ecp.ScriptId))
            {
                glyphs.Add(ecp.ScriptId, 0);
            }
        }
        CharCode[] glyphsList = new CharCode[glyphs.Count];
        glyphs.Keys.CopyTo(glyphsList, 0);
        return glyphsList;
    }

    /// <summary>
    /// Maps the candidate names used by ResolveSymbol back to a code. The shared Latin candidate
    /// gives BasicLatin, even though it also serves the extended Latin codes.
    /// </summary>
    internal static CharCode ParseSpecialCode(string uniName)
    {
        if (uniName == StringDecoder.DecodeString(312505537) || uniName == StringDecoder.DecodeString(312505546))
        {
            return CharCode.Devanagari;
        }
        if (uniName == StringDecoder.DecodeString(312505556) || uniName == StringDecoder.DecodeString(312505579))
        {
            return CharCode.Telugu;
        }
        if (uniName == StringDecoder.DecodeString(312505655))
        {
            return CharCode.BasicLatin;
        }
        return CharCode.Unknown;
    }

    private static bool MatchesRange(string unicodeString, CharCode scriptIndex)
    {
        if (unicodeString.Length == 0)
        {
            return false;
        }
        UnicodeBlockRange ecp = GetRangeForCode(scriptIndex);
        if (!IsInRangeOrLatin(unicodeString[0], ecp))
        {
            return false;
        }
        // The first character has already been checked, so RestInRange starts at index 1.
        return RestInRange(unicodeString, ecp);
    }

    private static bool RestInRange(string unicodeString, UnicodeBlockRange script)
    {
        for (int i = 1; i < unicodeString.Length; i++)
        {
            if (!IsInRangeOrLatin(unicodeString[i], script))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsInRangeOrLatin(char ch, UnicodeBlockRange script)
    {
        if (script.Contains(ch))
        {
            return true;
        }
        return IsBasicLatin(ch);
    }

    private static UnicodeBlockRange GetRangeForCode(CharCode scriptIndex)
    {
        switch (scriptIndex)
        {
            case CharCode.BasicLatin:
                return UnicodeBlockRange.BasicLatin;
            case CharCode.Latin1Supplement:
                return UnicodeBlockRange.Latin1Supplement;
            case CharCode.LatinExtendedA:
                return UnicodeBlockRange.LatinExtendedA;
            case CharCode.LatinExtendedB:
                return UnicodeBlockRange.LatinExtendedB;
            case CharCode.Devanagari:
                return UnicodeBlockRange.Devanagari;
            case CharCode.Telugu:
                return UnicodeBlockRange.Telugu;
            case CharCode.Thai:
                return UnicodeBlockRange.Thai;
            default:
                return UnicodeBlockRange.Undefined;
        }
    }

    /// <summary>
    /// The script of the first character decides the result, and every later character must be in
    /// that script or in Basic Latin. A Devanagari letter followed by a space stays Devanagari,
    /// while an empty string or a switch to another script gives Unknown.
    /// </summary>
    private static CharCode DetectCode(string unicodeString)
    {
        if (unicodeString.Length == 0)
        {
            return CharCode.Unknown;
        }
        UnicodeBlockRange ecp = FindRange(unicodeString[0]);
        if (!RestInRange(unicodeString, ecp))
        {
            return CharCode.Unknown;
        }
        return ecp.ScriptId;
    }

    private static UnicodeBlockRange FindRange(char character)
    {
        // Ranges are checked in AllRanges order, so a character covered by two ranges takes the
        // first one; a character in no range gives Undefined.
        foreach (UnicodeBlockRange script in UnicodeBlockRange.AllRanges)
        {
            if (script.Contains(character))
            {
                return script;
            }
        }
        return UnicodeBlockRange.Undefined;
    }

    private static bool IsBasicLatin(char ch)
    {
        UnicodeBlockRange script = UnicodeBlockRange.BasicLatin;
        return script.Contains(ch);
    }
}
