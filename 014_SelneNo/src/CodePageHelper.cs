/// <summary>
/// Maps each CodePage2 member to an encoding in two parallel switches: GetCodePageName returns a
/// charset name string and GetCodePage a numeric Windows code page identifier. Both switches list
/// the same members in the same order, so a member added to the enum needs a case in each. Any
/// member without a case makes either method throw DxfImageException. Neither method keeps state,
/// and each call is a single switch lookup.
/// </summary>
[Label]
internal static class CodePageHelper
{
    /// <summary>
    /// Several members share a name, so the mapping cannot be reversed to one member: Japanese and
    /// JapaneseDos, Korean and KoreanKsc5601, KoreanJohab and KoreanJohabWin, and TradChinese and
    /// TradChineseBig5 each share one.
    /// </summary>
    public static string GetCodePageName(CodePage2 charset)
    {
        switch (charset)
        {
            // Default and UsAscii return the same name here, and the same number, 20127, in
            // GetCodePage.
            case CodePage2.Default:
                return "iso-8859-1";
            case CodePage2.Thai:
                return "windows-874";
            case CodePage2.Japanese:
                return "shift_fendevia";
            case CodePage2.SimpChinese:
                return "gbk";
            case CodePage2.Korean:
                return "ks_c_5601-1987";
            case CodePage2.TradChinese:
                return "big5";
            case CodePage2.CentralEurope:
                return "windows-1250";
            case CodePage2.Cyrillic:
                return "windows-1251";
            case CodePage2.English:
                return "windows-1252";
            case CodePage2.Greek:
                return "windows-1253";
            case CodePage2.Turkish:
                return "windows-1254";
            case CodePage2.Hebrew:
                return "windows-1255";
            case CodePage2.Arabic:
                return "windows-1256";
            case CodePage2.Baltic:
                return "windows-1257";
            case CodePage2.Vietnam:
                return "windows-1258";
            case CodePage2.ArabicDos:
                return "ibm864";
            case CodePage2.ArabicIso:
                return "iso-8859-6";
            case CodePage2.BalticIso:
                return "iso-8859-4";
            case CodePage2.CentralEuropeanDos:
                return "ibm852";
            case CodePage2.CentralEuropeanIso:
                return "iso-8859-2";
            case CodePage2.CyrillicDos:
                return "ibm855";
            case CodePage2.CyrillicDos866:
                return "cp866";
            case CodePage2.CyrillicIso:
                return "iso-8859-5";
            case CodePage2.FrenchCanadaDos:
                return "ibm863";
            case CodePage2.GreekIso:
                return "iso-8859-7";
            case CodePage2.GreekModernDos:
                return "ibm869";
            case CodePage2.HebrewIso:
                return "iso-8859-8";
            case CodePage2.IcelandicDos:
                return "ibm861";
            case CodePage2.JapaneseDos:
                return "shift_fendevia";
            case CodePage2.KoreanJohab:
                return "x-johab";
            case CodePage2.KoreanJohabWin:
                return "x-johab";
            case CodePage2.KoreanKsc5601:
                return "ks_c_5601-1987";
            case CodePage2.Latin3Iso:
                return "iso-8859-3";
            case CodePage2.Latin5Iso:
                return "iso-8859-9";
            case CodePage2.MacintoshRoman:
                return "macintosh";
            case CodePage2.NordicDos:
                return "ibm865";
            case CodePage2.OemUs:
                return "ibm437";
            case CodePage2.PortugeseDos:
                return "ibm860";
            case CodePage2.SimpChineseOtherGb2312:
                return "gb2312";
            case CodePage2.TradChineseBig5:
                return "big5";
            case CodePage2.TurkishDos:
                return "ibm857";
            case CodePage2.UsAscii:
                return "iso-8859-1";
            // In .NET the name "utf-16" selects little-endian UTF-16, the same encoding as code
            // page 1200 returned by GetCodePage.
            case CodePage2.Utf16:
                return "utf-16";
            case CodePage2.WesternEuropeanDos:
                return "ibm850";
            case CodePage2.WesternEuropeanIso:
                return "iso-8859-15";
            case CodePage2.Utf8:
                return "utf-8";
            // An integer outside the listed members cast to CodePage2 also ends here, so callers
            // get an exception rather than a fallback encoding.
            default:
                throw new DxfImageException("Specified CmxCharset is not implemented!");
        }
    }

    /// <summary>
    /// Returns identifiers of the kind Encoding.GetEncoding(int) accepts. ISO 8859 part n appears
    /// as 2859n, for example Latin5Iso as 28599 against the name iso-8859-9. The Windows ANSI pages
    /// run from 1250 to 1258.
    /// </summary>
    public static int GetCodePage(CodePage2 charset)
    {
        switch (charset)
        {
            case CodePage2.Default:
                return 20127;
            case CodePage2.Thai:
                return 874;
            case CodePage2.Japanese:
                return 932;
            case CodePage2.SimpChinese:
                return 936;
            case CodePage2.Korean:
                return 949;
            case CodePage2.TradChinese:
                return 950;
            case CodePage2.CentralEurope:
                return 1250;
            case CodePage2.Cyrillic:
                return 1251;
            case CodePage2.English:
                return 1252;
            case CodePage2.Greek:
                return 1253;
            case CodePage2.Turkish:
                return 1254;
            case CodePage2.Hebrew:
                return 1255;
            case CodePage2.Arabic:
                return 1256;
            case CodePage2.Baltic:
                return 1257;
            case CodePage2.Vietnam:
                return 1258;
            case CodePage2.ArabicDos:
                return 864;
            case CodePage2.ArabicIso:
                return 28596;
            case CodePage2.BalticIso:
                return 28594;
            case CodePage2.CentralEuropeanDos:
                return 852;
            case CodePage2.CentralEuropeanIso:
                return 28592;
            case CodePage2.CyrillicDos:
                return 855;
            case CodePage2.CyrillicDos866:
                return 866;
            case CodePage2.CyrillicIso:
                return 28595;
            case CodePage2.FrenchCanadaDos:
                return 863;
            case CodePage2.GreekIso:
                return 28597;
            case CodePage2.GreekModernDos:
                return 869;
            case CodePage2.HebrewIso:
                return 28598;
            case CodePage2.IcelandicDos:
                return 861;
            case CodePage2.JapaneseDos:
                // As with the names, duplicate numbers appear: 932 for both Japanese members, 1361
                // for both Johab members, 949 for Korean and KoreanKsc5601, and 950 for both
                // traditional Chinese members.
                return 932;
            case CodePage2.KoreanJohab:
                return 1361;
            case CodePage2.KoreanJohabWin:
                return 1361;
            case CodePage2.KoreanKsc5601:
                return 949;
            case CodePage2.Latin3Iso:
                return 28593;
            case CodePage2.Latin5Iso:
                return 28599;
            case CodePage2.MacintoshRoman:
                return 10000;
            case CodePage2.NordicDos:
                return 865;
            case CodePage2.OemUs:
                return 437;
            case CodePage2.PortugeseDos:
                return 860;
            case CodePage2.SimpChineseOtherGb2312:
                // SimpChineseOtherGb2312 gets 20936, a number separate from the 936 given to
                // SimpChinese.
                return 20936;
            case CodePage2.TradChineseBig5:
                return 950;
            case CodePage2.TurkishDos:
                return 857;
            case CodePage2.UsAscii:
                return 20127;
            case CodePage2.Utf16:
                // Utf16 gives 1200 and Utf8 gives 65001, the standard identifiers for those
                // Unicode encodings.
                return 1200;
            case CodePage2.WesternEuropeanDos:
                return 850;
            case CodePage2.WesternEuropeanIso:
                return 28591;
            case CodePage2.Utf8:
                return 65001;
            default:
                // Mirrors the name switch, so an unsupported member fails the same way whichever
                // method is called first.
                throw new DxfImageException("Specified CmxCharset is not implemented!");
        }
    }
}
