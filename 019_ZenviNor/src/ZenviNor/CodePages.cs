/*
 * Declares three public enums for code pages, custom font folder handling and dithering. Each is
 * marked ComVisible(false), and every member takes its value from its position.
 */
using System.Runtime.InteropServices;

namespace ZenviNor
{
    [ComVisible(false)]
    public enum CodePages
    {
        Default,
        Thai,
        Japanese,
        SimpChinese,
        Korean,
        TradChinese,
        CentralEurope,
        Cyrillic,
        English,
        Greek,
        Turkish,
        Hebrew,
        Arabic,
        Baltic,
        Vietnam,
        WesternEuropeanIso,
        CentralEuropeanIso,
        Latin3Iso,
        BalticIso,
        CyrillicIso,
        ArabicIso,
        GreekIso,
        HebrewIso,
        Latin5Iso,
        UsAscii,
        OemUs,
        WesternEuropeanDos,
        CentralEuropeanDos,
        CyrillicDos,
        TurkishDos,
        PortugeseDos,
        IcelandicDos,
        FrenchCanadaDos,
        ArabicDos,
        NordicDos,
        GreekModernDos,
        JapaneseDos,
        MacintoshRoman,
        TradChineseBig5,
        KoreanKsc5601,
        KoreanJohab,
        CyrillicDos866,
        SimpChineseOtherGb2312,
        KoreanJohabWin,
        Utf16,
        Utf8
    }

    [ComVisible(false)]
    public enum CustomFontFolderOptions
    {
        AddFolderForSingleFile,
        AddFolderForAll,
        ReplaceFolderForSingleFile,
        ReplaceFolderForAll
    }

    [ComVisible(false)]
    public enum DitheringMethods
    {
        PaletteIgnore,
        PaletteConversion,
        CustomConverter
    }
}
