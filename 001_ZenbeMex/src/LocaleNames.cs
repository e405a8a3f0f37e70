/*
 * Maps culture ids to locale names and back, trying a small table of special cases first and
 * falling back to CodeFallback. GetSpecialName and GetSpecialId share one table string, so
 * FrenchWestIndies maps both ways.
 */
using System;
internal static class LocaleNames
{
	internal static string ToLocaleName(int cultureId)
    {
        string str = GetSpecialName(cultureId);
        if (!StringHelper.dwlf(str))
        {
            str = CodeFallback.exwh(cultureId);
        }
        return str;
    }
	internal static int ToLocaleId(string str)
    {
        int localeId = GetSpecialId(str);
        // 0x7f from GetSpecialId means no special match, so the fallback lookups run.
        if (localeId != (int)0x7f)
        {
            return localeId;
        }
        localeId = CodeFallback.exwh(str);
        // When exwh also returns 0x7f, a second try upper-cases the name and uses exwi.
        if (localeId == (int)0x7f)
        {
            localeId = CodeFallback.exwi(str.ToUpperInvariant());
        }
        return localeId;
    }

	private static string GetSpecialName(int cultureId)
    {
        switch ((ColorValue3)cultureId)
        {
            case ColorValue3.SpanishSpainTraditionalSort:
                return StringTable.cgza(1247135174);
            case ColorValue3.FrenchWestIndies:
                return StringTable.cgza(1247798719);

            default:
                return "";
        }
    }
	private static int GetSpecialId(string str)
    {
        ColorValue3 num;
        // The input is lower-cased first, so this match ignores its case.
        if (str.ToLowerInvariant() == StringTable.cgza(1247798719))
        {
            num = ColorValue3.FrenchWestIndies;
        }
        else
        {
            num = ColorValue3.InvariantCulture;
        }
        return (int)num;
    }
}
