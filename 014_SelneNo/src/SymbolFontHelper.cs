/*
 * Helpers for font names and symbol-font characters. Characters move between the private-use block
 * U+F020–U+F0FF and U+0020–U+00FF by adding or subtracting 61440 (0xF000).
 */
using System;
using SelneNo;


internal static class SymbolFontHelper
{
    public static bool IsSymbolFontName(string name)
    {
        // Matching is case-sensitive, so callers must pass lowercase names.
        if (name.IndexOf("arial") >= 0 || name.IndexOf("cour") >= 0 || name.IndexOf("tahoma") >= 0)
        {
            return true;
        }
        return name.IndexOf("times new roman") >= 0;
    }
    public static string NormalizeFontName(string src)
    {
        // Five exact full-width names, some of them quoted, map to fixed Latin font names; any
        // other name is returned unchanged.
        if (src == "'ＭＳ Ｐゴシック'")
        {
            return "Arial";
        }
        if (src == "'ＭＳ 明朝'")
        {
            return "Courier New";
        }
        if (src == "'ＭＳ ゴシック'")
        {
            return "Courier New";
        }
        if (src == "ＭＳＰゴシック")
        {
            return "ArialMT";
        }
        if (src == "ＭＳ明朝")
        {
            return "CourierNewPSMT";
        }
        return src;
    }
    public static char StripSymbolOffset(char src)
    {
        if (IsInSymbolRange(src))
        {
            // E.g. U+F041 becomes U+0041, 'A'.
            return (char)(src - 61440);
        }
        return src;
    }
    public static string StripSymbolOffset(string src)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(src.Length);
        for (int i = 0; i < src.Length; i++)
        {
            stringBuilder.Append(StripSymbolOffset(src[i]));
        }
        return stringBuilder.ToString();
    }
    public static bool IsInSymbolRange(char ch)
    {
        if (ch >= '\uf020')
        {
            return ch <= '\uf0ff';
        }
        return false;
    }
    public static char AddSymbolOffset(char src)
    {
        // There is no range check: adding to a char above U+0FFF wraps past U+FFFF when cast back
        // to char.
        return (char)((ushort)src + 61440);
    }
}
