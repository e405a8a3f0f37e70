[Tag]
internal static class CodePageInfo
{
    /// <summary>
    /// Several values share a name: Japanese and JapaneseDos, Korean and KoreanKsc5601, TradChinese
    /// and TradChineseBig5, KoreanJohab and KoreanJohabWin, and Default and UsAscii. So a name
    /// cannot be mapped back to a single code page.
    /// </summary>
    public static string GetCodePageName(CodePage codePage)
    {
        switch(codePage)
        {
            case CodePage.Default:
                return StringDecoder.DecodeString(312475699);
            case CodePage.Thai:
                return StringDecoder.DecodeString(312509208);
            case CodePage.Japanese:
                return StringDecoder.DecodeString(312959297);
            case CodePage.SimpChinese:
                return StringDecoder.DecodeString(312959313);
            case CodePage.Korean:
                return StringDecoder.DecodeString(312959330);
            case CodePage.TradChinese:
                return StringDecoder.DecodeString(312475723);
            case CodePage.CentralEurope:
                return StringDecoder.DecodeString(312509222);
            case CodePage.Cyrillic:
                return StringDecoder.DecodeString(312509308);
            case CodePage.English:
                return StringDecoder.DecodeString(312959247);
            case CodePage.Greek:
                return StringDecoder.DecodeString(312509326);
            case CodePage.Turkish:
                return StringDecoder.DecodeString(312509341);
            case CodePage.Hebrew:
                return StringDecoder.DecodeString(312509367);
            case CodePage.Arabic:
                return StringDecoder.DecodeString(312509250);
            case CodePage.Baltic:
                return StringDecoder.DecodeString(312509265);
            case CodePage.Vietnam:
                return StringDecoder.DecodeString(312509352);
            case CodePage.ArabicDos:
                return StringDecoder.DecodeString(312959258);
            case CodePage.ArabicIso:
                return StringDecoder.DecodeString(312959279);
            case CodePage.BalticIso:
                return StringDecoder.DecodeString(312959292);
            case CodePage.CentralEuropeanDos:
                return StringDecoder.DecodeString(312959181);
            case CodePage.CentralEuropeanIso:
                return StringDecoder.DecodeString(312959198);
            case CodePage.CyrillicDos:
                return StringDecoder.DecodeString(312959215);
            case CodePage.CyrillicDos866:
                return StringDecoder.DecodeString(312959200);
            case CodePage.CyrillicIso:
                return StringDecoder.DecodeString(312959220);
            case CodePage.FrenchCanadaDos:
                return StringDecoder.DecodeString(312959109);
            case CodePage.GreekIso:
                return StringDecoder.DecodeString(312959126);
            case CodePage.GreekModernDos:
                return StringDecoder.DecodeString(312959143);
            case CodePage.HebrewIso:
                return StringDecoder.DecodeString(312959160);
            case CodePage.IcelandicDos:
                return StringDecoder.DecodeString(312959049);
            case CodePage.JapaneseDos:
                return StringDecoder.DecodeString(312959297);
            case CodePage.KoreanJohab:
                return StringDecoder.DecodeString(312959066);
            case CodePage.KoreanJohabWin:
                return StringDecoder.DecodeString(312959066);
            case CodePage.KoreanKsc5601:
                return StringDecoder.DecodeString(312959330);
            case CodePage.Latin3Iso:
                return StringDecoder.DecodeString(312959086);
            case CodePage.Latin5Iso:
                return StringDecoder.DecodeString(312959103);
            case CodePage.MacintoshRoman:
                return StringDecoder.DecodeString(312958988);
            case CodePage.NordicDos:
                return StringDecoder.DecodeString(312959004);
            case CodePage.OemUs:
                return StringDecoder.DecodeString(312958993);
            case CodePage.PortugeseDos:
                return StringDecoder.DecodeString(312959010);
            case CodePage.SimpChineseOtherGb2312:
                return StringDecoder.DecodeString(312959031);
            case CodePage.TradChineseBig5:
                return StringDecoder.DecodeString(312475723);
            case CodePage.TurkishDos:
                return StringDecoder.DecodeString(312959943);
            case CodePage.UsAscii:
                return StringDecoder.DecodeString(312475699);
            case CodePage.Utf16:
                return StringDecoder.DecodeString(312959960);
            case CodePage.WesternEuropeanDos:
                return StringDecoder.DecodeString(312959981);
            case CodePage.WesternEuropeanIso:
                return StringDecoder.DecodeString(312959998);
            case CodePage.Utf8:
                return StringDecoder.DecodeString(312959887);
        }

        // Any value not listed, including an int cast to CodePage outside the enum, ends in
        // DecodeException.
        throw new DecodeException(StringDecoder.DecodeString(312959875));
    }

    /// <summary>
    /// Converts CodePage to the code page number defined by the standard library.
    /// </summary>
    public static int GetCodePageNumber(CodePage codePage)
    {
        // This switch must list the same cases as GetCodePageName; a value added to only one of
        // them throws in the other. Shared numbers follow the shared names: 932, 949, 950 and 1361
        // each serve two values.
        switch(codePage)
        {
            // Default is pinned to 20127, the same number as UsAscii, so the two cannot be told
            // apart by number.
            case CodePage.Default:
                return 20127;
            case CodePage.Thai:
                return 874;
            case CodePage.Japanese:
                return 932;
            case CodePage.SimpChinese:
                return 936;
            case CodePage.Korean:
                return 949;
            case CodePage.TradChinese:
                return 950;
            case CodePage.CentralEurope:
                return 1250;
            case CodePage.Cyrillic:
                return 1251;
            case CodePage.English:
                return 1252;
            case CodePage.Greek:
                return 1253;
            case CodePage.Turkish:
                return 1254;
            case CodePage.Hebrew:
                return 1255;
            case CodePage.Arabic:
                return 1256;
            case CodePage.Baltic:
                return 1257;
            case CodePage.Vietnam:
                return 1258;
            case CodePage.ArabicDos:
                return 864;
            case CodePage.ArabicIso:
                return 28596;
            case CodePage.BalticIso:
                return 28594;
            case CodePage.CentralEuropeanDos:
                return 852;
            case CodePage.CentralEuropeanIso:
                return 28592;
            case CodePage.CyrillicDos:
                return 855;
            case CodePage.CyrillicDos866:
                return 866;
            case CodePage.CyrillicIso:
                return 28595;
            case CodePage.FrenchCanadaDos:
                return 863;
            case CodePage.GreekIso:
                return 28597;
            case CodePage.GreekModernDos:
                return 869;
            case CodePage.HebrewIso:
                return 28598;
            case CodePage.IcelandicDos:
                return 861;
            case CodePage.JapaneseDos:
                return 932;
            // Both Johab variants map to 1361, matching their shared name.
            case CodePage.KoreanJohab:
                return 1361;
            case CodePage.KoreanJohabWin:
                return 1361;
            case CodePage.KoreanKsc5601:
                return 949;
            case CodePage.Latin3Iso:
                return 28593;
            case CodePage.Latin5Iso:
                return 28599;
            case CodePage.MacintoshRoman:
                return 10000;
            case CodePage.NordicDos:
                return 865;
            case CodePage.OemUs:
                return 437;
            case CodePage.PortugeseDos:
                return 860;
            case CodePage.SimpChineseOtherGb2312:
                return 20936;
            case CodePage.TradChineseBig5:
                return 950;
            case CodePage.TurkishDos:
                return 857;
            case CodePage.UsAscii:
                return 20127;
            case CodePage.Utf16:
                return 1200;
            case CodePage.WesternEuropeanDos:
                return 850;
            case CodePage.WesternEuropeanIso:
                return 28591;
            case CodePage.Utf8:
                return 65001;
        }

        // Unlisted values throw the same DecodeException as the name lookup.
        throw new DecodeException(StringDecoder.DecodeString(312959875));
    }
}
