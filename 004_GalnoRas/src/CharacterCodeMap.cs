internal sealed class CharacterCodeMap : IntValueHolder
{
    /// <summary>
    /// Code map
    /// </summary>
    private static readonly DualIndex cUnicodeDefaultMappedToAscii = new DualIndex();

    /// <summary>
    /// Class constructor - create code map
    /// </summary>
    static CharacterCodeMap()
    {
        // printable ASCII characters
        SetMapping(32, 126, 31);
        // 8-bit punctuation/symbol additions
        SetMapping(161, 175, 65);
        SetMapping(177, 180, 66);
        SetMapping(182, 189, 67);
        SetMapping(191, 191, 68);
        // letters with diacritical marks
        SetMapping(193, 200, 69);
        SetMapping(202, 203, 70);
        SetMapping(205, 208, 71);
        // Single codes that do not fit a range are set one by one, continuing the same numbering.
        cUnicodeDefaultMappedToAscii[225] = 138;
        cUnicodeDefaultMappedToAscii[227] = 139;
        SetMapping(232, 235, 92);
        cUnicodeDefaultMappedToAscii[241] = 144;
        cUnicodeDefaultMappedToAscii[245] = 145;
        SetMapping(248, 251, 102);
    }

    /// <summary>
    /// Maps a character code.
    /// </summary>
    /// <param name="index">Character code.</param>
    /// <returns>Mapped code, or 0 when there is no mapping</returns>
    public int MapCode(int index)
    {
        int result = cUnicodeDefaultMappedToAscii.GetForward(index);
        // The index treats int.MinValue as "no entry". Gaps such as 176 or 181, and anything above
        // 251, map to 0.
        if (result != int.MinValue)
            return result;
        return 0;
    }

    /// <summary>
    /// Set the mapping depending on input data
    /// </summary>
    /// <param name="asciiStart">ASCII start</param>
    /// <param name="asciiEnd">ASCII end</param>
    /// <param name="stepBack">Char table offset</param>
    private static void SetMapping(int asciiStart, int asciiEnd, int stepBack)
    {
        for (int i = asciiStart; i <= asciiEnd; i++)
        {
            cUnicodeDefaultMappedToAscii[i] = i - stepBack;
        }
    }
}
