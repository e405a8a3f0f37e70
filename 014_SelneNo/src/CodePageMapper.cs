/*
 * Converts between code-page keys and CodePage values. ResolveCodePage lowercases its input with
 * ToLowerInvariant and tests the keys in a fixed order. The first equal key decides the result,
 * and input that matches no key falls back to CodePage.Default. GetCodePageName runs the other way
 * and uses the same encoded key for each enum member. A member's name therefore resolves back to
 * that member, as long as no earlier key in ResolveCodePage decodes to the same text. Every key is
 * decoded at the moment of comparison, so nothing is cached between calls.
 */
using System;

[Tag]
internal static class CodePageMapper
{
    /// <summary>
    /// A null src throws NullReferenceException from ToLowerInvariant before any key is checked. An
    /// empty or unknown string simply reaches the final Default return.
    /// </summary>
    public static CodePage ResolveCodePage(string src)
    {
        // Only the input is lowercased, so matching ignores the input's case only where the
        // decoded key is itself in lowercase.
        string key = src.ToLowerInvariant();
        // Three different keys map to Default. GetCodePageName returns only the first of them, so
        // the other two do not survive a round trip as text, though they do as an enum value.
        if (key == StringDecoder.DecodeString(312965966)
            || key == StringDecoder.DecodeString(312965982)
            || key == StringDecoder.DecodeString(312692949))
        {
            return CodePage.Default;
        }
        // Each later branch compares against one key and returns one member. Keeping the argument
        // here equal to the one in the matching GetCodePageName case keeps the two methods
        // inverse.
        if (key == StringDecoder.DecodeString(312965970))
        {
            return CodePage.UsAscii;
        }
        if (key == StringDecoder.DecodeString(312965990))
        {
            return CodePage.WesternEuropeanIso;
        }
        if (key == StringDecoder.DecodeString(312966006))
        {
            return CodePage.CentralEuropeanIso;
        }
        if (key == StringDecoder.DecodeString(312965894))
        {
            return CodePage.Latin3Iso;
        }
        if (key == StringDecoder.DecodeString(312965910))
        {
            return CodePage.BalticIso;
        }
        if (key == StringDecoder.DecodeString(312965926))
        {
            return CodePage.CyrillicIso;
        }
        if (key == StringDecoder.DecodeString(312965942))
        {
            return CodePage.ArabicIso;
        }
        if (key == StringDecoder.DecodeString(312965830))
        {
            return CodePage.GreekIso;
        }
        if (key == StringDecoder.DecodeString(312965846))
        {
            return CodePage.HebrewIso;
        }
        if (key == StringDecoder.DecodeString(312965862))
        {
            return CodePage.Latin5Iso;
        }
        if (key == StringDecoder.DecodeString(312965878))
        {
            return CodePage.OemUs;
        }
        if (key == StringDecoder.DecodeString(312965771))
        {
            return CodePage.WesternEuropeanDos;
        }
        if (key == StringDecoder.DecodeString(312965788))
        {
            return CodePage.CentralEuropeanDos;
        }
        if (key == StringDecoder.DecodeString(312965777))
        {
            return CodePage.CyrillicDos;
        }
        if (key == StringDecoder.DecodeString(312965794))
        {
            return CodePage.TurkishDos;
        }
        if (key == StringDecoder.DecodeString(312965815))
        {
            return CodePage.PortugeseDos;
        }
        if (key == StringDecoder.DecodeString(312965704))
        {
            return CodePage.IcelandicDos;
        }
        if (key == StringDecoder.DecodeString(312965725))
        {
            return CodePage.FrenchCanadaDos;
        }
        if (key == StringDecoder.DecodeString(312965742))
        {
            return CodePage.ArabicDos;
        }
        if (key == StringDecoder.DecodeString(312965731))
        {
            return CodePage.NordicDos;
        }
        if (key == StringDecoder.DecodeString(312965748))
        {
            return CodePage.GreekModernDos;
        }
        if (key == StringDecoder.DecodeString(312965641))
        {
            return CodePage.JapaneseDos;
        }
        if (key == StringDecoder.DecodeString(312965658))
        {
            return CodePage.MacintoshRoman;
        }
        // The keys for TradChineseBig5 and SimpChineseOtherGb2312 use arguments outside the
        // surrounding run of numbers. Any change here must be made in both methods alike.
        if (key == StringDecoder.DecodeString(312475723))
        {
            return CodePage.TradChineseBig5;
        }
        if (key == StringDecoder.DecodeString(312965674))
        {
            return CodePage.KoreanKsc5601;
        }
        if (key == StringDecoder.DecodeString(312965692))
        {
            return CodePage.KoreanJohab;
        }
        if (key == StringDecoder.DecodeString(312965680))
        {
            return CodePage.CyrillicDos866;
        }
        if (key == StringDecoder.DecodeString(312966597))
        {
            return CodePage.CentralEurope;
        }
        if (key == StringDecoder.DecodeString(312966613))
        {
            return CodePage.Cyrillic;
        }
        if (key == StringDecoder.DecodeString(312966629))
        {
            return CodePage.English;
        }
        if (key == StringDecoder.DecodeString(312959313))
        {
            return CodePage.SimpChineseOtherGb2312;
        }
        if (key == StringDecoder.DecodeString(312966645))
        {
            return CodePage.Greek;
        }
        if (key == StringDecoder.DecodeString(312966533))
        {
            return CodePage.Turkish;
        }
        if (key == StringDecoder.DecodeString(312966549))
        {
            return CodePage.Hebrew;
        }
        if (key == StringDecoder.DecodeString(312966565))
        {
            return CodePage.Arabic;
        }
        if (key == StringDecoder.DecodeString(312966581))
        {
            return CodePage.Baltic;
        }
        if (key == StringDecoder.DecodeString(312966469))
        {
            return CodePage.Thai;
        }
        if (key == StringDecoder.DecodeString(312966484))
        {
            return CodePage.Japanese;
        }
        if (key == StringDecoder.DecodeString(312966503))
        {
            return CodePage.SimpChinese;
        }
        if (key == StringDecoder.DecodeString(312966518))
        {
            return CodePage.Korean;
        }
        if (key == StringDecoder.DecodeString(312966409))
        {
            return CodePage.TradChinese;
        }
        if (key == StringDecoder.DecodeString(312966424))
        {
            return CodePage.KoreanJohabWin;
        }
        if (key == StringDecoder.DecodeString(312966440))
        {
            return CodePage.Utf16;
        }
        if (key == StringDecoder.DecodeString(312966456))
        {
            return CodePage.Vietnam;
        }
        // This catch-all also covers input that differs from a key by surrounding whitespace,
        // because the input is not trimmed.
        return CodePage.Default;
    }

    /// <summary>
    /// Returns the encoded key text for a member. The result feeds back into ResolveCodePage to
    /// give the same member.
    /// </summary>
    public static string GetCodePageName(CodePage src)
    {
        // A switch is used here instead of a chain of comparisons, so only the one selected key is
        // decoded per call.
        switch (src)
        {
            // Default returns the first of the three Default keys that ResolveCodePage accepts.
            case CodePage.Default:
                return StringDecoder.DecodeString(312965966);
            case CodePage.UsAscii:
                return StringDecoder.DecodeString(312965970);
            case CodePage.WesternEuropeanIso:
                return StringDecoder.DecodeString(312965990);
            case CodePage.CentralEuropeanIso:
                return StringDecoder.DecodeString(312966006);
            case CodePage.Latin3Iso:
                return StringDecoder.DecodeString(312965894);
            case CodePage.BalticIso:
                return StringDecoder.DecodeString(312965910);
            case CodePage.CyrillicIso:
                return StringDecoder.DecodeString(312965926);
            case CodePage.ArabicIso:
                return StringDecoder.DecodeString(312965942);
            case CodePage.GreekIso:
                return StringDecoder.DecodeString(312965830);
            case CodePage.HebrewIso:
                return StringDecoder.DecodeString(312965846);
            case CodePage.Latin5Iso:
                return StringDecoder.DecodeString(312965862);
            case CodePage.OemUs:
                return StringDecoder.DecodeString(312965878);
            case CodePage.WesternEuropeanDos:
                return StringDecoder.DecodeString(312965771);
            case CodePage.CentralEuropeanDos:
                return StringDecoder.DecodeString(312965788);
            case CodePage.CyrillicDos:
                return StringDecoder.DecodeString(312965777);
            case CodePage.TurkishDos:
                return StringDecoder.DecodeString(312965794);
            case CodePage.PortugeseDos:
                return StringDecoder.DecodeString(312965815);
            case CodePage.IcelandicDos:
                return StringDecoder.DecodeString(312965704);
            case CodePage.FrenchCanadaDos:
                return StringDecoder.DecodeString(312965725);
            case CodePage.ArabicDos:
                return StringDecoder.DecodeString(312965742);
            case CodePage.NordicDos:
                return StringDecoder.DecodeString(312965731);
            case CodePage.GreekModernDos:
                return StringDecoder.DecodeString(312965748);
            case CodePage.JapaneseDos:
                return StringDecoder.DecodeString(312965641);
            case CodePage.MacintoshRoman:
                return StringDecoder.DecodeString(312965658);
            case CodePage.TradChineseBig5:
                return StringDecoder.DecodeString(312475723);
            case CodePage.KoreanKsc5601:
                return StringDecoder.DecodeString(312965674);
            case CodePage.KoreanJohab:
                return StringDecoder.DecodeString(312965692);
            case CodePage.CyrillicDos866:
                return StringDecoder.DecodeString(312965680);
            case CodePage.CentralEurope:
                return StringDecoder.DecodeString(312966597);
            case CodePage.Cyrillic:
                return StringDecoder.DecodeString(312966613);
            case CodePage.English:
                return StringDecoder.DecodeString(312966629);
            case CodePage.SimpChineseOtherGb2312:
                return StringDecoder.DecodeString(312959313);
            case CodePage.Greek:
                return StringDecoder.DecodeString(312966645);
            case CodePage.Turkish:
                return StringDecoder.DecodeString(312966533);
            case CodePage.Hebrew:
                return StringDecoder.DecodeString(312966549);
            case CodePage.Arabic:
                return StringDecoder.DecodeString(312966565);
            case CodePage.Baltic:
                return StringDecoder.DecodeString(312966581);
            case CodePage.Thai:
                return StringDecoder.DecodeString(312966469);
            case CodePage.Japanese:
                return StringDecoder.DecodeString(312966484);
            case CodePage.SimpChinese:
                return StringDecoder.DecodeString(312966503);
            case CodePage.Korean:
                return StringDecoder.DecodeString(312966518);
            case CodePage.TradChinese:
                return StringDecoder.DecodeString(312966409);
            case CodePage.KoreanJohabWin:
                return StringDecoder.DecodeString(312966424);
            case CodePage.Utf16:
                return StringDecoder.DecodeString(312966440);
            case CodePage.Vietnam:
                return StringDecoder.DecodeString(312966456);
        }
        // A value outside the listed members, such as an integer cast to CodePage, falls back to
        // the Default name rather than throwing.
        return StringDecoder.DecodeString(312965966);
    }
}
