/*
 * Turns a CodePages enum value into one of two code page identifiers. GetCode gives a text tag of
 * the form "ANSI_<number>", and GetIntCode gives a bare integer id. The two methods are separate
 * static switches over the same enum members, share no state and can be called in any order. A
 * value that no case names ends in a CadException, with no fallback value. For most members the
 * integer equals the digits in the tag, but a few members differ between the methods, so neither
 * result should be worked out from the other.
 */
using ZenviNor.CadExceptions.ImageFormats;

namespace ZenviNor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Code Pages converter helper
    /// </summary>
    [ComVisible(false)]
    public static class CodePagesConvertHelper
    {
        /// <summary>
        /// Get code string
        /// </summary>
        /// <param name="codePages">Code Page</param>
        /// <returns>Code</returns>
        public static string GetCode(CodePages codePages)
        {
            // Every case returns at once, so no case falls through into the next. Any value that
            // reaches the end of the switch is one that no case names.
            switch (codePages)
            {
                // Default gives the same tag as English, UsAscii and Utf8, so a tag cannot be
                // mapped back to a single enum member.
                case CodePages.Default:
                    return "ANSI_1252";
                case CodePages.Thai:
                    return "ANSI_874";
                case CodePages.Japanese:
                    return "ANSI_932";
                case CodePages.SimpChinese:
                    return "ANSI_936";
                case CodePages.Korean:
                    return "ANSI_949";
                case CodePages.TradChinese:
                    return "ANSI_950";
                case CodePages.CentralEurope:
                    return "ANSI_1250";
                case CodePages.Cyrillic:
                    return "ANSI_1251";
                case CodePages.English:
                    return "ANSI_1252";
                case CodePages.Greek:
                    return "ANSI_1253";
                case CodePages.Turkish:
                    return "ANSI_1254";
                case CodePages.Hebrew:
                    return "ANSI_1255";
                case CodePages.Arabic:
                    return "ANSI_1256";
                case CodePages.Baltic:
                    return "ANSI_1257";
                case CodePages.Vietnam:
                    return "ANSI_1258";
                case CodePages.ArabicDos:
                    return "ANSI_864";
                case CodePages.ArabicIso:
                    return "ANSI_28596";
                case CodePages.BalticIso:
                    return "ANSI_28594";
                case CodePages.CentralEuropeanDos:
                    return "ANSI_852";
                case CodePages.CentralEuropeanIso:
                    return "ANSI_28592";
                case CodePages.CyrillicDos:
                    return "ANSI_855";
                case CodePages.CyrillicDos866:
                    return "ANSI_866";
                case CodePages.CyrillicIso:
                    return "ANSI_28595";
                case CodePages.FrenchCanadaDos:
                    return "ANSI_863";
                case CodePages.GreekIso:
                    return "ANSI_28597";
                case CodePages.GreekModernDos:
                    return "ANSI_869";
                case CodePages.HebrewIso:
                    return "ANSI_28598";
                case CodePages.IcelandicDos:
                    return "ANSI_861";
                // JapaneseDos shares "ANSI_932" with Japanese. Further down, KoreanJohab and
                // KoreanJohabWin share "ANSI_1361", and KoreanKsc5601 shares "ANSI_949" with
                // Korean.
                case CodePages.JapaneseDos:
                    return "ANSI_932";
                case CodePages.KoreanJohab:
                    return "ANSI_1361";
                case CodePages.KoreanJohabWin:
                    return "ANSI_1361";
                case CodePages.KoreanKsc5601:
                    return "ANSI_949";
                case CodePages.Latin3Iso:
                    return "ANSI_28593";
                case CodePages.Latin5Iso:
                    return "ANSI_28599";
                case CodePages.MacintoshRoman:
                    return "ANSI_10000";
                case CodePages.NordicDos:
                    return "ANSI_865";
                case CodePages.OemUs:
                    return "ANSI_437";
                case CodePages.PortugeseDos:
                    return "ANSI_860";
                case CodePages.SimpChineseOtherGb2312:
                    return "ANSI_936";
                case CodePages.TradChineseBig5:
                    return "ANSI_950";
                case CodePages.TurkishDos:
                    return "ANSI_857";
                // UsAscii and Utf8 both return the 1252 tag here, while GetIntCode returns 20127
                // and 65001 for them. For these members the tag and the integer id do not agree.
                case CodePages.UsAscii:
                    return "ANSI_1252";
                case CodePages.Utf16:
                    return "ANSI_1200";
                case CodePages.WesternEuropeanDos:
                    return "ANSI_850";
                case CodePages.WesternEuropeanIso:
                    return "ANSI_28591";
                case CodePages.Utf8:
                    return "ANSI_1252";
            }

            // This line is reached only for a value that no case names, such as an integer cast to
            // CodePages that matches no member. Callers get a CadException instead of a default
            // tag.
            throw new CadException("Unsupported code page");
        }

        /// <summary>
        /// Get code page id
        /// </summary>
        /// <param name="codePages">Code Page</param>
        /// <returns>Code page id</returns>
        public static int GetIntCode(CodePages codePages)
        {
            // The cases follow GetCode's cases in the same order. A member added to one switch
            // needs a matching case in the other, or that method throws for it.
            switch (codePages)
            {
                // Default maps to 20127 here, the same as UsAscii, although GetCode gives it
                // "ANSI_1252". For example, GetCode(Default) returns "ANSI_1252" while
                // GetIntCode(Default) returns 20127.
                case CodePages.Default:
                    return 20127;
                case CodePages.Thai:
                    return 874;
                case CodePages.Japanese:
                    return 932;
                case CodePages.SimpChinese:
                    return 936;
                case CodePages.Korean:
                    return 949;
                case CodePages.TradChinese:
                    return 950;
                case CodePages.CentralEurope:
                    return 1250;
                case CodePages.Cyrillic:
                    return 1251;
                case CodePages.English:
                    return 1252;
                case CodePages.Greek:
                    return 1253;
                case CodePages.Turkish:
                    return 1254;
                case CodePages.Hebrew:
                    return 1255;
                case CodePages.Arabic:
                    return 1256;
                case CodePages.Baltic:
                    return 1257;
                case CodePages.Vietnam:
                    return 1258;
                case CodePages.ArabicDos:
                    return 864;
                case CodePages.ArabicIso:
                    return 28596;
                case CodePages.BalticIso:
                    return 28594;
                case CodePages.CentralEuropeanDos:
                    return 852;
                case CodePages.CentralEuropeanIso:
                    return 28592;
                case CodePages.CyrillicDos:
                    return 855;
                case CodePages.CyrillicDos866:
                    return 866;
                case CodePages.CyrillicIso:
                    return 28595;
                case CodePages.FrenchCanadaDos:
                    return 863;
                case CodePages.GreekIso:
                    return 28597;
                case CodePages.GreekModernDos:
                    return 869;
                case CodePages.HebrewIso:
                    return 28598;
                case CodePages.IcelandicDos:
                    return 861;
                case CodePages.JapaneseDos:
                    return 932;
                // KoreanJohab and KoreanJohabWin both return 1361, and KoreanKsc5601 returns the
                // same 949 as Korean. One id can therefore stand for more than one member.
                case CodePages.KoreanJohab:
                    return 1361;
                case CodePages.KoreanJohabWin:
                    return 1361;
                case CodePages.KoreanKsc5601:
                    return 949;
                case CodePages.Latin3Iso:
                    return 28593;
                case CodePages.Latin5Iso:
                    return 28599;
                case CodePages.MacintoshRoman:
                    return 10000;
                case CodePages.NordicDos:
                    return 865;
                case CodePages.OemUs:
                    return 437;
                case CodePages.PortugeseDos:
                    return 860;
                // SimpChineseOtherGb2312 returns 20936 here, where GetCode gives "ANSI_936". So
                // this member differs from SimpChinese (936) in GetIntCode but matches it in
                // GetCode.
                case CodePages.SimpChineseOtherGb2312:
                    return 20936;
                case CodePages.TradChineseBig5:
                    return 950;
                case CodePages.TurkishDos:
                    return 857;
                case CodePages.UsAscii:
                    return 20127;
                // Utf16 is one of the members whose integer, 1200, matches the digits in GetCode's
                // tag "ANSI_1200".
                case CodePages.Utf16:
                    return 1200;
                case CodePages.WesternEuropeanDos:
                    return 850;
                case CodePages.WesternEuropeanIso:
                    return 28591;
                // Utf8 is the only case that returns 65001. GetCode gives "ANSI_1252" for Utf8, so
                // the two methods disagree on this member.
                case CodePages.Utf8:
                    return 65001;
            }

            // The same rule as in GetCode applies: a value that no case names throws CadException,
            // and no fallback id is returned.
            throw new CadException("Unsupported code page");
        }

    }
}
