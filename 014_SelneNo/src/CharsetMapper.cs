[Label]
internal static class CharsetMapper
{
    /// <summary>
    /// Converts a charset name to the corresponding code page
    /// </summary>
    /// <param name="fontName">charset name</param>
    /// <returns>corresponding code page</returns>
    /// <exception cref="DxfImageException">The charset name is not mapped to a known code page</exception>
    public static CodePage2 FromCharsetName(string fontName)
    {
        // The charset names are compared exactly, including case.
        if (fontName == StringTable.GetString(1522928618))
            return CodePage2.Japanese;
        if (fontName == StringTable.GetString(1522929846))
            return CodePage2.TradChinese;
        if (fontName == StringTable.GetString(1522685393))
            return CodePage2.Korean;
        if (fontName == StringTable.GetString(1522683104))
            return CodePage2.KoreanJohabWin;
        if (fontName == StringTable.GetString(1522687968))
            return CodePage2.SimpChinese;

        // Any unmapped name throws, whereas the id overload below falls back to Default.
        throw new DxfImageException(StringTable.GetString(1522683112) + fontName);
    }

    /// <summary>
    /// Converts a character set to the corresponding code page
    /// </summary>
    /// <param name="charset">character set</param>
    /// <returns>corresponding code page</returns>
    public static CodePage2 FromCharsetId(CharsetId charset)
    {
        switch (charset)
        {
            case CharsetId.ShiftFendevia:
                return CodePage2.Japanese;
            case CharsetId.ChineseTradBig5:
                return CodePage2.TradChinese;
            case CharsetId.JohabFreq:
                return CodePage2.Korean;
            case CharsetId.JohabWin:
                return CodePage2.KoreanJohabWin;
            case CharsetId.GBChinese:
                return CodePage2.SimpChinese;
            default:
                return CodePage2.Default;
        }
    }
}
